/*
 * Starts all service hosts on a free local port and calls the print-job service through a WCF
 * channel over BasicHttpBinding. It checks a normal result and a failure that comes back as a
 * result value rather than as a fault.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>Das Hostprogramm veröffentlicht die Services; ein Client ruft sie über einen ChannelFactory-Kanal.</summary>
    public class DienstTests : Datenbank
    {
        [Fact]
        public void Ein_Client_holt_Druckjobs_ueber_den_Host_und_bekommt_Fehler_als_fehlgeschlagenes_Ergebnis()
        {
            Sql(Testdaten.Stammdaten);
            // Port 0 lets the system pick a free port. The listener is stopped again so that the
            // hosts can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var hosts = Dienst.Programm.OeffneDienste(new Uri($"http://127.0.0.1:{port}/ElvoNex/"));
            var kanal = new ChannelFactory<IDruckjobsService>(new BasicHttpBinding(), $"http://127.0.0.1:{port}/ElvoNex/DruckjobsService");
            try
            {
                var client = kanal.CreateChannel();

                var jobs = client.HoleDruckjobs(Testdaten.Parameter, new DruckjobFilterParameter { UserId = "anna" });
                var fehler = client.SetzeDruckauftragStatus(Testdaten.Parameter, new List<int>(), 3);

                // OeffneDienste is expected to open 13 hosts.
                Assert.Equal(13, hosts.Count);
                Assert.Equal(new[] { (5, "ETI_A") }, jobs.Inhalt.Select(x => (x.djob_jobnr, x.djob_ettyp)));
                // An empty job list must come back as Fehlschlag with this message.
                Assert.Equal((ErgebnisArt.Fehlschlag, "Es wurden keine Druckjobs ausgewählt."), (fehler.Art, fehler.Fehler.ToString()));
            }
            finally
            {
                // Runs even when an assertion fails, so the channel factory and every host are
                // closed and the port is released.
                kanal.Close();
                hosts.ForEach(x => x.Close());
            }
        }
    }
}
