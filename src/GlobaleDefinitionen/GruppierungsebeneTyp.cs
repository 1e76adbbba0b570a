using System;

namespace GlobaleDefinitionen
{
    /// <summary>Ebenen, nach denen Suchen und Layouts gruppiert werden.</summary>
    public enum GruppierungsebeneTyp
    {
        Etiketten,
        Layout,
        EtikettenLayout,
        LieferscheinLayout
    }

    /// <summary>Kennzeichnet die Gruppierungsebenen, die eine Suche bedient.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class GruppierungsebeneTypKennzeichenAttribute : Attribute
    {
        public GruppierungsebeneTypKennzeichenAttribute(GruppierungsebeneTyp typ)
        {
            Typ = typ;
        }

        public GruppierungsebeneTyp Typ { get; }
    }

    /// <summary>Ein Suchtreffer.</summary>
    public interface IAbbildung
    {
    }

    /// <summary>Eine Gruppierungsebene einer Auswertung.</summary>
    public class Auswertungsgruppierungsebene
    {
    }

    /// <summary>Eine Spalte einer Liste: ihr SQL-Ausdruck samt Namen.</summary>
    public class ListenDefinition
    {
        public string Feldname { get; set; }
    }
}
