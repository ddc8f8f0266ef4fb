/*
 * Wraps an unlockable reward that offers enchant choices. It copies the reward model's enchant
 * list and stores the chosen enchant directly on the reward.
 */
using System.Linq;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class EnchantUnlockableProduct : UnlockableProduct
    {
        public EnchantCode[] Enchants { get; }
        public int EnchantCount => Enchants.Length;
        public EnchantCode SelectedEnchant
        {
            get => Reward.Enchant;
            set => Reward.Enchant = value;
        }

        public EnchantUnlockableProduct(int id, Reward reward, Campaign campaign, bool isUnlocked)
            : base(id, reward, campaign, isUnlocked)
        {
            // A null enchant list on the model becomes an empty array, so EnchantCount is 0 rather
            // than failing.
            Enchants = reward.Model.Enchants?.ToArray() ?? new EnchantCode[0];
            // With exactly one option it is preselected; with none or several, None is stored
            // until a choice is made.
            SelectedEnchant = Enchants.Length == 1 ? Enchants[0] : EnchantCode.None;
        }
    }
}
