// Namensräume, die Dateien einbinden, ohne einen Typ aus ihnen zu brauchen.
namespace ElvoNex.Backend.Basis { }
namespace ElvoNex.Datenzugriff.Druck { }
namespace GlobaleDefinitionen.Druck.Backend { }
namespace Implementationen.Interfaces { }
