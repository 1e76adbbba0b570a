/*
 * Hosts each concrete class of the Implementationen assembly that implements a service contract as
 * a WCF ServiceHost, then blocks until Ctrl+C. OeffneDienste builds and opens one host per class,
 * each with a single BasicHttpBinding endpoint. Main prints those addresses, waits on a
 * ManualResetEvent that the Ctrl+C handler sets, and closes all hosts afterwards.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Implementationen;

namespace Dienst
{
    /// <summary>
    /// Veröffentlicht jede Implementation, die einen Servicevertrag (I…Service) des Projekts erfüllt,
    /// mit BasicHttpBinding unter der Basisadresse aus der Konfiguration, bis der Prozess beendet wird.
    /// </summary>
    public static class Programm
    {
        public static void Main()
        {
            var hosts = OeffneDienste(new Uri(ConfigurationManager.AppSettings["Basisadresse"]));
            // Single() holds because OeffneDienste adds exactly one endpoint to each host.
            foreach (var host in hosts)
                Console.WriteLine(host.Description.Endpoints.Single().Address);

            var beendet = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                // Cancelling the event keeps the process alive, so the hosts are closed after
                // WaitOne returns instead of being torn down with the process.
                e.Cancel = true;
                beendet.Set();
            };
            beendet.WaitOne();
            hosts.ForEach(x => x.Close());
        }

        public static List<ServiceHost> OeffneDienste(Uri basisadresse)
        {
            var hosts = new List<ServiceHost>();
            foreach (var implementation in typeof(DruckjobsImplementation).Assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract))
            {
                // Only the first interface whose name ends in "Service" and that carries
                // [ServiceContract] itself (inherit: false) is used; classes without such an
                // interface are skipped.
                var vertrag = implementation.GetInterfaces().FirstOrDefault(x => x.Name.EndsWith("Service") && x.IsDefined(typeof(ServiceContractAttribute), false));
                if (vertrag == null)
                    continue;

                var host = new ServiceHost(implementation);
                // The address is the contract name without its first character, resolved against
                // the base, so IDruckjobsService becomes DruckjobsService. Uri resolution appends
                // it only when the base ends with a slash; otherwise it replaces the base's last
                // segment.
                host.AddServiceEndpoint(vertrag, new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new Uri(basisadresse, vertrag.Name.Substring(1)));
                host.Open();
                hosts.Add(host);
            }

            return hosts;
        }
    }
}
