using System.Globalization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Der Barcode eines Artikels in einer Größe: Mandant (2), Artikel (6), Ausführung (2) und
    /// Größenposition (2), jeweils mit Nullen aufgefüllt, dazu die EAN-13-Prüfziffer.
    /// </summary>
    public class IposBarcode
    {
        public int Mandant { get; set; }
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
        public byte PosRef { get; set; }

        public string ErstelleBarcode()
        {
            var ziffern = (Mandant % 100).ToString("D2", CultureInfo.InvariantCulture)
                          + (KeyAgru % 1000000).ToString("D6", CultureInfo.InvariantCulture)
                          + (KeyAaus % 100).ToString("D2", CultureInfo.InvariantCulture)
                          + (PosRef % 100).ToString("D2", CultureInfo.InvariantCulture);

            var summe = 0;
            for (var i = 0; i < ziffern.Length; i++)
                summe += (ziffern[i] - '0') * (i % 2 == 0 ? 1 : 3);

            return ziffern + ((10 - summe % 10) % 10).ToString(CultureInfo.InvariantCulture);
        }
    }
}
