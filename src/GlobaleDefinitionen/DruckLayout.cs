using System.Collections.ObjectModel;

namespace GlobaleDefinitionen
{
    /// <summary>Die Layoutdateien einer Liste und ihr Standardlayout.</summary>
    public class DruckLayout
    {
        public Opti StandardLayoutOption { get; set; }
        public ObservableCollection<string> Layouts { get; set; }
    }
}
