using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    public class DjobTests : Datenbank
    {
        private static readonly ServerParameter _Parameter = new ServerParameter { Mandant = 1, UserId = "anna", Editor = 7, Sprache = "de" };

        [Fact]
        public void ErmittleMaxDjobNr_gibt_die_hoechste_Jobnummer_des_Mandanten()
        {
            Sql("INSERT INTO djob (djob_mandant, djob_jobnr) VALUES (1, 4), (1, 9), (2, 50)");

            Assert.Equal(9, new DjobImplementation().ErmittleMaxDjobNr(_Parameter));
        }
    }
}
