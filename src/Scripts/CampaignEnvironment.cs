/*
 * Static shortcuts that read the campaign service, messenger and shop service from CampaignScope
 * on each access.
 */
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;
namespace Core {
    public static class CampaignEnvironment {
        public static CampaignService CampaignService => CampaignScope.CampaignService;
        public static CampaignMessenger CampaignMessenger => CampaignScope.CampaignMessenger;
        public static ShopService ShopService => CampaignScope.ShopService;
    }
}
