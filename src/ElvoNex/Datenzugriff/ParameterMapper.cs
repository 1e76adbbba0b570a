/*
 * Holds the settings for label and delivery-note print jobs, plus mappers that assemble them.
 * ErstelleFuer reads the print job from dauf and its type-specific row from daee or dale, both by
 * Mandant and job number. It returns null if either row is missing; otherwise it combines them and
 * adds the layout's variable names from dsvb. The mappers for EtikettDruckDaten and DruckLayout
 * only bind a table name to MapperBasis.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>Die Einstellungen eines Etikettendruckauftrags.</summary>
    public class EtikettenParameter
    {
        public int JobNr { get; set; }
        public string Sprache { get; set; }
        /// <summary>Die Sortierung der Etikettenliste (Option 125): 2 nach Filiale, sonst nach Artikel.</summary>
        public byte Sortierung { get; set; }
        public string Filiale { get; set; }
        public string Sortierungsliste { get; set; }
        public int AnzahlLeereEtiketten { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can enumerate it even when it was never filled.
        /// </summary>
        public List<string> FeldListe { get; set; } = new List<string>();
    }

    /// <summary>Die Einstellungen eines Lieferscheindruckauftrags.</summary>
    public class LieferscheineParameter
    {
        public int JobNr { get; set; }
        public byte Sortierung { get; set; }
        public bool Kopie { get; set; }
        public bool Seitenumbruch { get; set; }
        public List<string> FeldListe { get; set; } = new List<string>();
    }

    public interface IEtikettenParameterMapper : IMapperBasis<EtikettenParameter>
    {
        /// <summary>Die Einstellungen des Druckauftrags (dauf, daee) mit den Variablen seines Layouts (dsvb); null, wenn es ihn nicht gibt.</summary>
        EtikettenParameter ErstelleFuer(ServerParameter parameter, int druckAuftragsNummer);
    }

    /// <summary>Liest, was beide Druckarten brauchen: den Druckauftrag (dauf) und die Variablen seines Layouts (dsvb).</summary>
    public abstract class DruckParameterMapperBasis<T> : MapperBasis<T> where T : new()
    {
        /// <summary>
        /// Bound to dauf with no key columns. Reads go through the helpers below with explicit SQL.
        /// </summary>
        protected DruckParameterMapperBasis()
            : base("dauf")
        {
        }

        protected Dauf _HoleDruckauftrag(ServerParameter parameter, int druckAuftragsNummer)
        {
            // FirstOrDefault returns null when the Mandant has no job with this number.
            return _Lies<Dauf>("SELECT * FROM dauf WHERE dauf_mandant = @p0 AND dauf_key_dauf = @p1", parameter.Mandant, druckAuftragsNummer).FirstOrDefault();
        }

        protected List<string> _HoleFeldListe(ServerParameter parameter, int keyDsvr)
        {
            // The names come back ordered by dsvb_variable, so FeldListe keeps that order.
            return _Lies<Dsvb>("SELECT * FROM dsvb WHERE dsvb_mandant = @p0 AND dsvb_key_dsvr = @p1 ORDER BY dsvb_variable", parameter.Mandant, keyDsvr)
                .Select(x => x.dsvb_variable).ToList();
        }
    }

    public class EtikettenParameterMapper : DruckParameterMapperBasis<EtikettenParameter>, IEtikettenParameterMapper
    {
        public EtikettenParameter ErstelleFuer(ServerParameter parameter, int druckAuftragsNummer)
        {
            var dauf = _HoleDruckauftrag(parameter, druckAuftragsNummer);
            var daee = _Lies<Daee>("SELECT * FROM daee WHERE daee_mandant = @p0 AND daee_key_dauf = @p1", parameter.Mandant, druckAuftragsNummer).FirstOrDefault();
            // Both rows are needed to build the settings, so either one missing means no result.
            if (dauf == null || daee == null)
                return null;

            return new EtikettenParameter
            {
                JobNr = dauf.dauf_jobnr,
                Sprache = parameter.Sprache,
                Sortierungsliste = daee.daee_sortierung,
                AnzahlLeereEtiketten = daee.daee_start_etikett - 1,
                FeldListe = _HoleFeldListe(parameter, dauf.dauf_key_dsvr)
            };
        }
    }

    public interface ILieferscheineParameterMapper : IMapperBasis<LieferscheineParameter>
    {
        /// <summary>Die Einstellungen des Druckauftrags (dauf, dale) mit den Variablen seines Layouts (dsvb); null, wenn es ihn nicht gibt.</summary>
        LieferscheineParameter ErstelleFuer(ServerParameter parameter, int druckAuftragsNummer);
    }

    public class LieferscheineParameterMapper : DruckParameterMapperBasis<LieferscheineParameter>, ILieferscheineParameterMapper
    {
        public LieferscheineParameter ErstelleFuer(ServerParameter parameter, int druckAuftragsNummer)
        {
            var dauf = _HoleDruckauftrag(parameter, druckAuftragsNummer);
            // Delivery notes read their options from dale instead of daee; the rest follows the
            // label case.
            var dale = _Lies<Dale>("SELECT * FROM dale WHERE dale_mandant = @p0 AND dale_key_dauf = @p1", parameter.Mandant, druckAuftragsNummer).FirstOrDefault();
            if (dauf == null || dale == null)
                return null;

            return new LieferscheineParameter
            {
                JobNr = dauf.dauf_jobnr,
                Sortierung = dale.dale_sortierung,
                Kopie = dale.dale_kopie,
                Seitenumbruch = dale.dale_seitenumbruch,
                FeldListe = _HoleFeldListe(parameter, dauf.dauf_key_dsvr)
            };
        }
    }

    public interface IEtikettDruckDatenMapper : IMapperBasis<EtikettDruckDaten>
    {
    }

    /// <summary>Die Etikettendruckdaten haben keine eigene Tabelle; sie entstehen aus den Etikettenzeilen.</summary>
    public class EtikettDruckDatenMapper : MapperBasis<EtikettDruckDaten>, IEtikettDruckDatenMapper
    {
        /// <summary>
        /// Only a table name for the base class is given, with no key columns.
        /// </summary>
        public EtikettDruckDatenMapper()
            : base("deti")
        {
        }
    }

    public interface IDruckLayoutMapper : IMapperBasis<DruckLayout>
    {
    }

    /// <summary>Die Drucklayouts haben keine eigene Tabelle; sie kommen aus dem Reportordner und den Optionen.</summary>
    public class DruckLayoutMapper : MapperBasis<DruckLayout>, IDruckLayoutMapper
    {
        /// <summary>
        /// Uses opti as the table name for the base class, with no key columns.
        /// </summary>
        public DruckLayoutMapper()
            : base("opti")
        {
        }
    }
}
