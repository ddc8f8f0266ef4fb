/*
 * Supplies the area effect an entity provides.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IAreaEffectProvider
    {
        AreaEffect AreaEffect { get; }
    }
}
