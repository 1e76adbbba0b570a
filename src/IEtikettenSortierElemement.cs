using System;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Stellt Methoden und Eigenschaften für ein <see cref="Etikett"/> bereit, um den Druck entsprechend der Sortierung vorzunehmen.
    /// </summary>
    public interface IEtikettenSortierElemement
    {
        /// <summary>
        /// Die Lfd.-Nr. des Etiketts welches für die Sortierung verwendet werden soll.
        /// </summary>
        short Key { get; }

        /// <summary>
        /// Ein Oberflächen-Checkbox-Parameter, der bestimmt, ob bei einem Seitenwechsel ein Leeretikett gedruckt werden soll.
        /// <remarks>
        /// Achtung: Wird via Eigenschaft 'Leeretikett1Vorwerg' vorgenommen.
        /// </remarks>
        /// </summary>
        bool Leeretikett1Vorwerg { get; set; }
        
        /// <summary>
        /// Ein Oberflächen-Checkbox-Parameter, der bestimmt, ob bei einem Seitenwechsel ein Leeretikett gedruckt werden soll.
        /// <remarks>
        /// Achtung: Wird via Eigenschaft 'Leeretikett2Vorwerg' vorgenommen.
        /// </remarks>
        /// </summary>
        bool Leeretikett2Vorwerg { get; set; }
        
        /// <summary>
        /// Eigenschaft, die Auskunft gibt, ob diese Instanz ein Leeretikett-Platzhalter ist, welches als letztes einer Liste <see cref="IEtikettenSortierElemement"/> sein muss.
        /// <remarks>
        /// Achtung: Wird manuell von <see cref="EtikettenSortierElemementlistenErsteller"/> gesetzt.
        /// </remarks>
        /// <remarks>
        /// Wird weder gespeichert, noch in irgendwelche Reports eingebunden.
        /// </remarks>
        /// </summary>
        bool IstLeeretikett { get; }

        /// <summary>
        /// Eigenschaft, die bestimmt, ob ein Artikel-Element aus der Datenbank bei einer Änderung dieser Instanz zu einem Seitenwechsel gedruckt werden soll.
        /// <remarks>
        /// Achtung: Wird manuell von <see cref="EtikettenSortierElemementlistenErsteller"/> gesetzt - ist also OK, wenn man ein "new" benutzt.
        /// </remarks>
        /// </summary>
        bool IstSeitenwechsel { get; set; }

        /// <summary>
        /// Bestimmt, ob der Algorithmus mit dem die SQL-Stored Procedure den Seitenwechsel berechnet für einen Schlüssel ein entsprechendes Datenelement gefunden wurde.
        /// </summary>
        /// <param name="daten">Ein Etikettendaten-Element. <see cref="Etiketten.ZusatztextAlt"/> wird von der Implementation nicht genutzt.</param>
        /// <returns><code>true</code>, wenn der Key genutzt wird; <code>false</code>, wenn nicht.</returns>
        bool IstWertGeaendert(Etikettendaten daten);
    }

    /// <summary>
    /// One sort element for label printing. It keeps the last value seen, so IstWertGeaendert
    /// reports a group change. _WertAlt starts at a default that real data is expected not to hold.
    /// </summary>
    public abstract class EtikettenSortierElemement<T> : IEtikettenSortierElemement
    {
        protected T _WertAlt;

        protected EtikettenSortierElemement(T defaultwert)
        {
            _WertAlt = defaultwert;
            IstLeeretikett = true;
        }

        public short Key { get; protected set; }
        public bool Leeretikett1Vorwerg { get; set; }
        public bool Leeretikett2Vorwerg { get; set; }
        public bool IstLeeretikett { get; protected set; }
        public bool IstSeitenwechsel { get; set; }

        public abstract bool IstWertGeaendert(Etikettendaten daten);
    }

    /// <summary>
    /// Same check as ArtikelNr, but this element is never an empty label.
    /// </summary>
    public class ArtikeletikettElemement : EtikettenSortierElemement<string>
    {
        public ArtikeletikettElemement(short key) : base(string.Empty)
        {
            Key = key;
            IstLeeretikett = false;
        }

        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Calling this updates the stored value, so a second call with the same data returns
            // false.
            if (_WertAlt != daten.Anr)
            {
                _WertAlt = daten.Anr;
                return true;
            }
            return false;
        }
    }

    public class ArtikelNrEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        public ArtikelNrEtikettenSortierElemement(short key) : base(string.Empty)
        {
            Key = key;
        }

        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            if (_WertAlt != daten.Anr)
            {
                _WertAlt = daten.Anr;
                return true;
            }
            return false;
        }
    }

    public class EgalisierungsNrEtikettenSortierElemement : EtikettenSortierElemement<Int32>
    {
        /// <summary>
        /// -1 as the start value makes the first row count as a change, as long as real numbers are
        /// not -1.
        /// </summary>
        public EgalisierungsNrEtikettenSortierElemement(short key) : base(-1)
        {
            Key = key;
        }

        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            if (_WertAlt != daten.EgalisierungsNr)
            {
                _WertAlt = daten.EgalisierungsNr;
                return true;
            }
            return false;
        }
    }

    public class AnlagedatumEtikettenSortierElemement : EtikettenSortierElemement<DateTime>
    {
        public AnlagedatumEtikettenSortierElemement(short key) : base(new DateTime(1990, 1, 1))
        {
            Key = key;
        }

        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            if (_WertAlt != daten.Editdat)
            {
                _WertAlt = daten.Editdat;
                return true;
            }
            return false;
        }
    }
}
