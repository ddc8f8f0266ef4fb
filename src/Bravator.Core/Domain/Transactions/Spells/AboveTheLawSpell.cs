using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Transactions.Spells
{
    public static class AboveTheLawSpell
    {
        public static int GetGrantedGold(SpellModel spell, IMissionDataManager missionDataManager)
        {
            return (int)spell.AddFlat;
        }
    }
}
