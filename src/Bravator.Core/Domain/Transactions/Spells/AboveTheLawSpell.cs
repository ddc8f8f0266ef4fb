using System.Linq;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Transactions.Spells
{
    public static class AboveTheLawSpell
    {
        // The gold rate grows by the spell's flat amount for each settled tile of the land.
        public static int GetGrantedGold(SpellModel spell, IMissionDataManager missionDataManager)
        {
            return (int)(spell.AddFlat ?? 0) * missionDataManager.Tiles.Values.Count(x => !x.IsNeutral);
        }
    }
}
