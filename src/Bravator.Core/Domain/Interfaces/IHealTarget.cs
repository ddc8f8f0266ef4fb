/*
 * Target that can receive heals, with its side and whether healing is allowed.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IHealTarget : ITarget
    {
        bool IsOnPlayerSide { get; }
        bool CanBeHealed { get; }
        void Heal(IHealInfo healInfo);
    }
}
