namespace Implementationen
{
    /// <summary>Ordnet die Bildpfade der Lieferscheine; der Lieferscheindruck ruft noch nichts davon auf.</summary>
    public interface IBildpfadOrganisator
    {
    }

    public class BildpfadOrganisator : IBildpfadOrganisator
    {
    }
}
