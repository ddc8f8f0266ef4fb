/*
 * Unit contract that redeclares Squad with new, typed as ISquad.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IBravatorUnit : IUnit
    {
        new ISquad Squad { get; }
    }
}
