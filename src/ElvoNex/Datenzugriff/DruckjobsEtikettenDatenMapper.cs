/*
 * Label rows (deti) are joined with their print job (djob) so that each row carries the job's
 * label type, with aliases matching DruckjobsEtikettenDaten. The base gets only the table name, so
 * deleting is overridden with the full six-part key. PruefeOffeneDruckjobs checks the orders table
 * (dauf) for pending orders of a job.
 */
using System;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IDruckjobsEtikettenDatenMapper : IMapperBasis<DruckjobsEtikettenDaten>
    {
        /// <summary>Ein Fehler, wenn ein Druckauftrag des Jobs noch beim Druckserver wartet.</summary>
        FehlerObjekt PruefeOffeneDruckjobs(ServerParameter parameter, int jobNr);
    }

    /// <summary>Die Etikettenzeilen (deti) mit den Angaben ihres Druckjobs (djob).</summary>
    public class DruckjobsEtikettenDatenMapper : MapperBasis<DruckjobsEtikettenDaten>, IDruckjobsEtikettenDatenMapper
    {
        /// <summary>
        /// The inner join drops deti rows whose job no longer exists.
        /// </summary>
        protected override string Select => @"SELECT deti_mandant AS Mandant, deti_jobnr AS DjobNr, djob_ettyp AS DjobEttyp, deti_status AS DetiStatus,
 deti_key_agru AS KeyAgru, deti_key_aaus AS KeyAaus, deti_key_fili AS KeyFili, deti_pos_ref AS PosRef, deti_buchart AS Buchart,
 deti_aktion AS Aktion, deti_vk_ab AS VkAb, deti_menge AS Menge, deti_vk_akt AS VkAkt, deti_mond AS Uvp, deti_soll AS VkSoll,
 deti_redu AS VkRedu, deti_anlagedatum AS Anlagedatum, deti_editdat AS EditDat, deti_ek_brutto AS EkBrutto, deti_ek_netto AS EkNetto
FROM deti JOIN djob ON djob_mandant = deti_mandant AND djob_jobnr = deti_jobnr";

        public DruckjobsEtikettenDatenMapper()
            : base("deti")
        {
        }

        /// <summary>
        /// Orders by the full deti key, job first.
        /// </summary>
        protected override string Reihenfolge => "deti_jobnr, deti_key_agru, deti_key_aaus, deti_key_fili, deti_pos_ref";

        public override FehlerObjekt Loesche(ServerParameter parameter, DruckjobsEtikettenDaten element)
        {
            // A row is identified by tenant, job, article, variant, branch and size position; all
            // six must match.
            _MitFehlerbehandlung(() => _FuehreAus("DELETE FROM deti WHERE deti_mandant = @p0 AND deti_jobnr = @p1 AND deti_key_agru = @p2 AND deti_key_aaus = @p3 AND deti_key_fili = @p4 AND deti_pos_ref = @p5",
                element.Mandant, element.DjobNr, element.KeyAgru, element.KeyAaus, element.KeyFili, element.PosRef));
            return AktuelleFehlermeldungen;
        }

        public FehlerObjekt PruefeOffeneDruckjobs(ServerParameter parameter, int jobNr)
        {
            // Only orders still in status DruckauftragAngelegt count; orders in other states don't
            // block.
            var wartend = Convert.ToInt32(_LiesWert("SELECT COUNT(*) FROM dauf WHERE dauf_mandant = @p0 AND dauf_jobnr = @p1 AND dauf_status = @p2",
                parameter.Mandant, jobNr, DaufStatusEnum.DruckauftragAngelegt));
            // No pending order gives an empty FehlerObjekt; one or more give an error naming the
            // job number.
            return wartend == 0
                ? new FehlerObjekt()
                : new FehlerObjekt(null, $"Der Druckjob {jobNr} hat einen Druckauftrag, der noch auf den Druck wartet.");
        }
    }
}
