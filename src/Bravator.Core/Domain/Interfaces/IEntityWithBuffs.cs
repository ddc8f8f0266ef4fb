/*
 * Lists the codes of the area buffs an entity applies.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntityWithBuffs
    {
        string[] AreaBuffCodes { get; }
    }
}
