using ElvoNex;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen{
/// <summary>
/// Service zur Bereitstellung des Dsvb Models
/// </summary>
public class DsvbImplementation : ImplementationenBasis<Dsvb, IDsvbMapper>, IDsvbService
{
/// <summary>
/// Initialisiert den Service
/// </summary>
public DsvbImplementation():base(new DsvbMapper())
{
}

/// <summary>
/// Initializiert den Service mit einem <see cref="IDsvbMapper"/>.
/// </summary>
/// <param name="mapper">IDsvbMapper</param>
public DsvbImplementation(IDsvbMapper mapper):base(mapper)
{
}


/// <summary>
/// Initialisiert den Service mit einem <see cref="IDsvbMapper"/> und einem <see cref="IDbSessionFactory"/>
/// </summary>
/// <param name="mapper"><see cref="IDsvbMapper"/></param>
/// <param name="sessionFactory"><see cref="IDbSessionFactory"/></param>
public DsvbImplementation(IDsvbMapper mapper,IDbSessionFactory sessionFactory):base(mapper,sessionFactory)
{
}
}}
