/*
 * Mappers that rely entirely on MapperBasis, each given its table name followed by its key
 * columns.
 */
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>Die Mapper der Tabellen, die keine eigenen Abfragen brauchen: daee, dale und dsvb.</summary>
    public interface IDaeeMapper : IMapperBasis<Daee>
    {
    }

    public class DaeeMapper : MapperBasis<Daee>, IDaeeMapper
    {
        /// <summary>
        /// daee and dale rows are keyed by tenant and print order, so they belong to one dauf.
        /// </summary>
        public DaeeMapper()
            : base("daee", "daee_mandant", "daee_key_dauf")
        {
        }
    }

    public interface IDaleMapper : IMapperBasis<Dale>
    {
    }

    public class DaleMapper : MapperBasis<Dale>, IDaleMapper
    {
        public DaleMapper()
            : base("dale", "dale_mandant", "dale_key_dauf")
        {
        }
    }

    public interface IDsvbMapper : IMapperBasis<Dsvb>
    {
    }

    public class DsvbMapper : MapperBasis<Dsvb>, IDsvbMapper
    {
        /// <summary>
        /// The variable name is part of the key, so one dsvr entry can hold several variables.
        /// </summary>
        public DsvbMapper()
            : base("dsvb", "dsvb_mandant", "dsvb_key_dsvr", "dsvb_variable")
        {
        }
    }
}
