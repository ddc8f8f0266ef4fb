/*
 * Holds the campaign-level services as static state for the current campaign. Start builds the
 * messenger, the campaign service over the global storage and game data, and the services that
 * depend on it. It does nothing if a campaign is already running or the global scope is not yet
 * active. End clears all of them, and ValidationSuccess reports true while no campaign is active.
 */
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Environments
{
    public static class CampaignScope
    {
        public static CampaignService CampaignService { get; private set; }
        public static CampaignMessenger CampaignMessenger { get; private set; }
        public static ShopService ShopService { get; private set; }
        public static ProgressPointsService ProgressPointsService => GlobalScope.ProgressPointsService;
        public static bool ValidationSuccess => CampaignService?.ValidationSuccess ?? true;
        public static bool IsActive => CampaignService != null;

        public static void Start()
        {
            if (CampaignService != null || !GlobalScope.IsActive)
            {
                return;
            }

            CampaignMessenger = new CampaignMessenger();
            CampaignService = new CampaignService(GlobalScope.LocalStorage, GlobalScope.GameDataManager, CampaignMessenger);
            ShopService = new ShopService(CampaignService);
            // The unlockable-shop and reward-node services are reached through their own static
            // Instance, so they are set and cleared together with this scope.
            UnlockableShopService.Instance = new UnlockableShopService(CampaignService);
            RewardNodeService.Instance = new RewardNodeService(CampaignService);
        }

        public static void End()
        {
            CampaignService = null;
            CampaignMessenger = null;
            ShopService = null;
            UnlockableShopService.Instance = null;
            RewardNodeService.Instance = null;
        }

        /// <summary>
        /// Clears the stored campaign save and then has a running campaign service reload; with no
        /// campaign running, only the save is cleared.
        /// </summary>
        public static void ResetCampaignSave()
        {
            GlobalScope.LocalStorage?.Clear(SaveModelCode.Campaign);
            CampaignService?.Reload();
        }
    }
}
