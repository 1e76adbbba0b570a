/*
 * Serves Dsvr records through the shared mapper base, with an injected key generator. When base
 * key handling leaves a record's key at zero, a generated key is entered and the record is marked
 * as inserted. Deletion goes through a mapper call that deletes only when no print order
 * references the record, and the record list can be read without duplicates.
 */
using System.Collections.ObjectModel;
using ElvoNex;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen{
public class DsvrImplementation : ImplementationenBasis<Dsvr,IDsvrMapper>, IDsvrService
{
/// <summary>
/// Supplies new keys for records whose dsvr_key_dsvr is still zero.
/// </summary>
private readonly ISchluesselGenerator _SchluesselGenerator;


/// <summary>
/// New records get their key from a <see cref="DsvrSchluesselGenerator"/>.
/// </summary>
public DsvrImplementation():this(new DsvrSchluesselGenerator())
{
}

/// <summary>
/// Uses the default DsvrMapper with the given generator.
/// </summary>
public DsvrImplementation(ISchluesselGenerator schluesselGenerator):base(new DsvrMapper())
{
_SchluesselGenerator= schluesselGenerator;
}

public DsvrImplementation(IDsvrMapper mapper, ISchluesselGenerator schluesselGenerator):base(mapper)
{
_SchluesselGenerator = schluesselGenerator;
}

public DsvrImplementation(IDsvrMapper mapper, IDbSessionFactory sessionFactory, ISchluesselGenerator schluesselGenerator):base(mapper,sessionFactory)
{
_SchluesselGenerator = schluesselGenerator;
}

protected override void _TrageSchluesselEinIn(ServerParameter parameter, Dsvr element)
{
base._TrageSchluesselEinIn(parameter, element);
// A nonzero key after base handling is kept, and only a zero key triggers generation and the
// Eingefuegt status.
if (element.dsvr_key_dsvr != 0) return;
element.dsvr_key_dsvr = _SchluesselGenerator.HoleSchluesselFuer(parameter);
element.Status = ElementStatus.Eingefuegt;
}

/// <summary>
/// <see cref="IDsvrService.LoescheWennNichtInDruckauftragReferenziert"/>
/// </summary>
public FehlerObjekt LoescheWennNichtInDruckauftragReferenziert(ServerParameter parameter, int id)
{
try
{
_ErstelleBenoetigtenMapper(parameter);
var result = Mapper.LoescheWennNichtInDruckauftragReferenziert(parameter,id);
// A result of zero from the mapper is reported as a fixed German error message. Otherwise the
// mapper's current messages are returned, or an empty FehlerObjekt when they are null.
if (result == 0)
{
return new FehlerObjekt(null, "Der Drucker konnte nicht gelöscht werden.");
}
return Mapper.AktuelleFehlermeldungen?? new FehlerObjekt();
}
catch (System.Exception e)
{
// Unlike the other methods here, the exception is logged with the user id and then rethrown, not
// turned into a result.
LogSchreiber.SchreibeException(e,parameter.UserId);
throw;
}
}

/// <summary>
/// <see cref="IDsvrService.HoleAlleDistinct"/>
/// </summary>
public ObservableCollection<Dsvr> HoleAlleDistinct(ServerParameter paramter)
{
// The mapper is prepared for this parameter before the distinct query runs.
_ErstelleBenoetigtenMapper(paramter);
return Mapper.HoleDruckerListeDistinct(paramter);
}
}}
