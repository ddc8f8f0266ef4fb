/*
 * Read-only view of a buff: its code and its effect prefab name.
 */
namespace Bravator.Core.Domain.Buffs
{
    public interface IBuff
    {
        string Code { get; }
        string EffectPrefabName { get; }
    }
}
