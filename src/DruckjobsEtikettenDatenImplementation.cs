/*
 * Serves label data of print jobs on top of the shared mapper-based implementation base. Building
 * print-order parameters from label records is handed unchanged to the injected creator. Deleting
 * label records first asks the mapper to check the job for open print jobs and then removes the
 * records one at a time. Errors come back as a failed Ergebnis, and exceptions are converted by
 * the base handler instead of being thrown.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class DruckjobsEtikettenDatenImplementation :
        ImplementationenBasis<DruckjobsEtikettenDaten, IDruckjobsEtikettenDatenMapper>,
        IDruckjobsEtikettenDatenService
    {
        /// <summary>
        /// Turns label records into print-order parameters. Only the constructor that takes a
        /// creator assigns it, and only ErzeugeDruckauftraegeFuerEtiketten reads it.
        /// </summary>
        private readonly IDjobUndDetiErsteller _DjobUndDetiErsteller;

        /// <summary>
        /// Wires the default mapper and the default creator through the mapper-and-creator
        /// constructor.
        /// </summary>
        public DruckjobsEtikettenDatenImplementation() :
            this(new DruckjobsEtikettenDatenMapper(), new DjobUndDetiErsteller())
        {
        }

        public DruckjobsEtikettenDatenImplementation(IDruckjobsEtikettenDatenMapper mapper,
            IDbSessionFactory sessionFactory) :
            base(mapper, sessionFactory)
        {
        }

        public DruckjobsEtikettenDatenImplementation(IDruckjobsEtikettenDatenMapper mapper,
            IDjobUndDetiErsteller djobUndDetiErsteller) :
            base(mapper)
        {
            _DjobUndDetiErsteller = djobUndDetiErsteller;
        }

        public Ergebnis<DruckauftragParameterEtikett> ErzeugeDruckauftraegeFuerEtiketten(
            ServerParameter serverParameter, IEnumerable<DruckjobsEtikettenDaten> etiketten,
            DruckauftragParameterEtikett druckParameter)
        {
            // The creator's result, including its errors, is returned as is.
            return _DjobUndDetiErsteller.Erstelle(serverParameter, etiketten, druckParameter);
        }

        public Ergebnis LoescheEtikettenDaten(ServerParameter serverParameter,
            IEnumerable<DruckjobsEtikettenDaten> etikettenListe, int jobNr)
        {
            try
            {
                // The open-job check for jobNr runs before any deletion, so if it reports an error
                // no record is touched.
                var fehlerObjekt = Mapper.PruefeOffeneDruckjobs(serverParameter, jobNr);
                if (fehlerObjekt.HatFehler()) return Ergebnis.Fehlschlag(fehlerObjekt);
                // Each record is deleted through the inherited Loesche. The loop stops at the
                // first error, so records before it stay deleted and later ones remain. An empty
                // list gives success once the check passes.
                foreach (var etikett in etikettenListe)
                {
                    fehlerObjekt = Loesche(serverParameter, etikett);
                    if (fehlerObjekt.HatFehler()) return Ergebnis.Fehlschlag(fehlerObjekt);
                }

                return Ergebnis.Erfolg();
            }
            catch (System.Exception ex)
            {
                // Exceptions become a failed Ergebnis rather than leaving the method.
                return _BehandleException(serverParameter, ex);
            }
        }
    }
}
