/*
 * Holds the shared parameter and the master data that the test classes load before each test.
 */
using GlobaleDefinitionen;

namespace Implementationen.Tests
{
    /// <summary>Zeilen, die mehrere Tests brauchen: Mandant 1 mit zwei Artikeln, drei Größen, zwei Filialen, einem Etikettenjob und den Layouts des Rechners KASSE1.</summary>
    public static class Testdaten
    {
        /// <summary>
        /// UserId anna owns the seeded job 5, and Editor 7 is the same number that the job row and
        /// the benu row for anna carry.
        /// </summary>
        public static readonly ServerParameter Parameter = new ServerParameter { Mandant = 1, UserId = "anna", Editor = 7, Sprache = "de" };

        /// <summary>
        /// Job 5 holds three label rows: article 100 with 2 units in branch 1 and 1 in branch 2,
        /// and article 200 with 1 unit in branch 1. Expected totals such as Menge 3 for 123456
        /// follow from these rows. KASSE1 has layout ETI_A as dsvr 1 and LS_A as dsvr 2, and only
        /// dsvr 1 lists fields, namely Anr and ART.Zusatztext.
        /// </summary>
        public const string Stammdaten = @"
INSERT INTO mand VALUES (1, 'HAUS', 'EUR');
INSERT INTO lief VALUES (1, 10, '4711', 'Lowa', 'V-88');
INSERT INTO agru VALUES (1, 100, '123456', 'Wanderschuh', 'WG1', 'S26', 'LOWA', 'Renegade', 1, 10);
INSERT INTO agru VALUES (1, 200, '654321', 'Sandale', 'WG2', 'S26', 'TEVA', 'Hurricane', 1, 10);
INSERT INTO aaus VALUES (1, 100, 1, 'L-100', 'schwarz', 'G', 'R1', 5, 'bild100.jpg');
INSERT INTO aaus VALUES (1, 200, 1, 'L-200', 'blau', 'M', 'R2', 6, 'bild200.jpg');
INSERT INTO grps VALUES (1, 1, 1, '40'), (1, 1, 2, '41'), (1, 1, 3, '42');
INSERT INTO fili VALUES (1, 1, 10, 'Mitte'), (1, 2, 20, 'Nord');
INSERT INTO dsvr VALUES (1, 1, 'KASSE1', 'ETI_A', 'Zebra', 2), (1, 2, 'KASSE1', 'LS_A', 'Laser', 3);
INSERT INTO dsvb VALUES (1, 1, 'Anr'), (1, 1, 'ART.Zusatztext');
INSERT INTO JART VALUES (1, 100, 'wasserdicht', 'nicht waschen', 'LED');
INSERT INTO domain VALUES (1, 'MATR', 'LED', 'Leder');
INSERT INTO djob VALUES (1, 5, 1, 1, 'anna', 7, '2026-12-01 09:00:00', NULL, 1, 0, 'ETI_A', 'Zebra');
INSERT INTO deti (deti_mandant, deti_jobnr, deti_key_agru, deti_key_aaus, deti_key_fili, deti_pos_ref, deti_status, deti_menge, deti_vk_akt, deti_editdat)
VALUES (1, 5, 100, 1, 1, 1, 0, 2, 89.95, '2026-12-01 09:00:00'),
       (1, 5, 100, 1, 2, 2, 0, 1, 89.95, '2026-12-01 09:00:00'),
       (1, 5, 200, 1, 1, 3, 0, 1, 29.95, '2026-12-01 09:00:00');";
    }
}
