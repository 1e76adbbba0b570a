/*
 * Lists the label sort codes as short constants, plus one option key. Each ascending code is odd,
 * and its descending variant is that code plus one, for example Hersteller 3 and HerstellerDesc 4.
 */
namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Schlüssel der Etikettensortierung; jeder ist der Code der Spalte, nach der sortiert wird
    /// (siehe EtikettenReportdatenErmittler._HoleOrderByStatement).
    /// </summary>
    public static class Sortierkriterien
    {
        public const short Hersteller = 3;
        public const short HerstellerDesc = 4;
        public const short Herstellerartikelnummer = 7;
        public const short HerstellerartikelnummerDesc = 8;
        public const short Warengruppe = 9;
        public const short WarengruppeDesc = 10;
        public const short Model = 17;
        public const short ModelDesc = 18;
        public const short Artikel = 19;
        public const short ArtikelDesc = 20;
        public const short Farbe = 21;
        public const short FarbeDesc = 22;
        public const short Handelsmarke = 25;
        public const short HandelsmarkeDesc = 26;
        public const short Weite = 31;
        public const short WeiteDesc = 32;
        public const short Filiale = 33;
        public const short FilialeDesc = 34;
        public const short Groesse = 35;
        public const short GroesseDesc = 36;
        public const short EgalisierungNr = 37;
        public const short EgalisierungNrDesc = 38;
        public const short NeuAufnahmedatum = 41;
        public const short NeuAufnahmedatumDesc = 42;
        public const short ArtikelEtikett = 79;
        public const short ArtikelEtikettDesc = 80;
        public const short Filialwechseletikett = 81;
        public const short FilialwechseletikettDesc = 82;
        /// <summary>
        /// The two customer-label codes break that pattern: 90 sorts by article, so it is not a
        /// descending form of 89.
        /// </summary>
        public const short KundenEtikettKunde = 89;
        public const short KundenEtikettArtikel = 90;
    }

    /// <summary>Schlüssel der Optionen (Tabelle opti).</summary>
    public static class Optikey
    {
        /// <summary>
        /// An int, unlike the short sort codes above, matching the int optikey parameter of
        /// IOptiService.HoleStringWert and HoleIntWertMitDefault.
        /// </summary>
        public const int Ausgabeformat_Artikelnummer = 189;
    }
}
