/*
 * Wonder that exposes a monster camp, a squad of units.
 */
namespace Bravator.Core.Domain.Wonders
{
    public interface IWonderWithMonsterCamp : IWonder
    {
        MonsterCamp Camp { get; }
    }
}
