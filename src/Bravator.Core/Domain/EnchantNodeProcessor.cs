/*
 * Adapts an act node to the enchant-processor contract. It keeps the node and fixed translation
 * and icon keys for the card-select action, and passes each enchant request to a delegate given at
 * construction.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class EnchantNodeProcessor : IEnchantProcessor
    {
        private readonly Func<Guid, EnchantCode, bool> _enchant;

        public ActNode Node { get; }
        public string CardSelectActionTranslation => "RewardEnchantAction";
        public string CardSelectActionIcon => "reward_enchant";

        public EnchantNodeProcessor(ActNode node, Func<Guid, EnchantCode, bool> enchant)
        {
            Node = node;
            _enchant = enchant;
        }

        public void EnchantCard(Guid campaignCardId, EnchantCode enchantCode)
        {
            // The delegate's boolean result is thrown away, and a null delegate turns the call
            // into a no-op.
            _enchant?.Invoke(campaignCardId, enchantCode);
        }
    }
}
