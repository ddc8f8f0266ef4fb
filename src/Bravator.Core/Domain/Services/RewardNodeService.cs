/*
 * Gives the card-select processor of the campaign's active node, but only while that node is a
 * reward node. With no campaign, no active node or a node of another type, it gives null. A
 * settable static Instance gives global access to the service.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;

namespace Bravator.Core.Domain.Services
{
    public class RewardNodeService
    {
        public static RewardNodeService Instance { get; set; }

        private readonly CampaignService _campaignService;

        public RewardNodeService(CampaignService campaignService)
        {
            _campaignService = campaignService;
        }

        public ICardSelectProcessor RewardNode
        {
            get
            {
                var node = _campaignService.Campaign?.ActiveNode;
                return node != null && node.Type == ActNodeType.Reward ? _campaignService.GetNodeProcessor(node) : null;
            }
        }
    }
}
