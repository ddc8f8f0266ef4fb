/*
 * Holds process-wide services built over one local storage and one game data set: card progress
 * per card group, story, tutorial events, progress points and fractions. TryInit wires them all
 * and marks the scope active. Restart wipes saved progress, rebuilds the services and can unseal
 * whole groups of cards. Card lookups send each card to its group's progress service, and
 * IsCardUnsealed is also handed to the fraction service as its unseal check. The scope also maps
 * calendar dates to seasonal events.
 */
using System;
using System.Linq;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Services;
using Bravator.Core.Utils;

namespace Bravator.Core.Domain.Environments
{
    public static class GlobalScope
    {
        /// <summary>
        /// Storage keys, one per progress service; when settings are kept, Restart blanks every one
        /// of them.
        /// </summary>
        private const string FractionCardsKey = "Progress_FractionCards";
        private const string BravatorCardsKey = "Progress_BravatorCards";
        private const string ArtifactCardsKey = "Progress_ArtifactCards";
        private const string AdviserCardsKey = "Progress_AdviserCards";
        private const string StoryKey = "Progress_Story";
        private const string TutorialEventsKey = "Progress_TutorialEvents";
        private const string ProgressPointsKey = "Progress_Points";

        public static bool IsActive { get; private set; }
        public static ILocalStorage LocalStorage { get; private set; }
        public static GameData.GameDataManager GameDataManager { get; private set; }
        public static FractionService FractionService { get; private set; }
        public static ProgressPointsService ProgressPointsService { get; private set; }
        public static CardsProgressService FractionCardsProgressService { get; private set; }
        public static CardsProgressService BravatorCardsProgressService { get; private set; }
        public static CardsProgressService ArtifactCardsProgressService { get; private set; }
        public static CardsProgressService AdviserCardsProgressService { get; private set; }
        public static StoryProgressService StoryProgressService { get; private set; }
        public static TutorialEventsProgressService TutorialEventsProgressService { get; private set; }

        /// <summary>
        /// Read from the local clock on every access, so the result can change while the game runs.
        /// </summary>
        public static DateEvent DateEvent => GetDateEvent(DateTime.Now);

        public static DateEvent GetDateEvent(DateTime date)
        {
            // Both windows are inclusive, and the second spans the turn of the year: month 1 day 5
            // gives NewYear, while month 11 day 4 gives None.
            if ((date.Month == 10 && date.Day >= 20) || (date.Month == 11 && date.Day <= 3))
            {
                return DateEvent.Halloween;
            }

            if ((date.Month == 12 && date.Day >= 20) || (date.Month == 1 && date.Day <= 10))
            {
                return DateEvent.NewYear;
            }

            return DateEvent.None;
        }

        /// <summary>
        /// Returns false without rebuilding when the scope is already active on the same storage
        /// and game data instances. Any other pair, or an inactive scope, replaces every service.
        /// </summary>
        public static bool TryInit(ILocalStorage localStorage, GameData.GameDataManager gameDataManager)
        {
            if (IsActive && LocalStorage == localStorage && GameDataManager == gameDataManager)
            {
                return false;
            }

            LocalStorage = localStorage;
            GameDataManager = gameDataManager;
            FractionCardsProgressService = new CardsProgressService(localStorage, FractionCardsKey);
            BravatorCardsProgressService = new CardsProgressService(localStorage, BravatorCardsKey);
            ArtifactCardsProgressService = new CardsProgressService(localStorage, ArtifactCardsKey);
            AdviserCardsProgressService = new CardsProgressService(localStorage, AdviserCardsKey);
            StoryProgressService = new StoryProgressService(localStorage, StoryKey);
            TutorialEventsProgressService = new TutorialEventsProgressService(localStorage, TutorialEventsKey);
            ProgressPointsService = new ProgressPointsService(localStorage, ProgressPointsKey, gameDataManager);
            // FractionService gets IsCardUnsealed as a callback, so it sees the unseal state kept
            // by the card progress services created just above.
            FractionService = new FractionService(localStorage, gameDataManager, IsCardUnsealed);
            // Set last, so IsActive turns true only after every service exists.
            IsActive = true;
            return true;
        }

        public static void Restart(bool withSettingsReset, bool demoAllMedievalCards, bool withAllBorealCards)
        {
            var localStorage = LocalStorage;
            var gameDataManager = GameDataManager;
            if (localStorage != null)
            {
                // withSettingsReset wipes all storage. Otherwise only save models and the progress
                // keys are cleared, so other stored values survive.
                if (withSettingsReset)
                {
                    localStorage.ClearAll();
                }
                else
                {
                    localStorage.ClearAllSaveModels();
                    foreach (var key in new[] { FractionCardsKey, BravatorCardsKey, ArtifactCardsKey, AdviserCardsKey, StoryKey, TutorialEventsKey, ProgressPointsKey })
                    {
                        // Each progress key is overwritten with an empty string rather than
                        // removed.
                        localStorage.SaveByKey(key, string.Empty);
                    }
                }
            }

            // Dropping IsActive makes the TryInit below rebuild even though the storage and game
            // data are unchanged.
            IsActive = false;
            // Without game data the scope stays inactive after the storage has been cleared.
            if (gameDataManager == null)
            {
                return;
            }

            TryInit(localStorage, gameDataManager);
            foreach (var card in gameDataManager.Cards.Values)
            {
                // Medieval means cards of the settings' default fraction, and boreal means cards
                // with a boreal unit code. A card that matches either enabled flag is unsealed in
                // its group's service.
                var isMedieval = demoAllMedievalCards && card.FractionCode == gameDataManager.Settings.DefaultFractionCode;
                var isBoreal = withAllBorealCards && !string.IsNullOrEmpty(card.BorealUnitCode);
                if (isMedieval || isBoreal)
                {
                    GetCardsProgressService(card)?.Unseal(card.Code);
                }
            }
        }

        /// <summary>
        /// Order matters here. A bravator card goes to the bravator service even if it is also an
        /// artifact. Then come artifacts, found by type or by having an artifact code, then
        /// advisers, and every other card goes to the fraction service. A null card yields null.
        /// </summary>
        public static CardsProgressService GetCardsProgressService(GameData.Models.CardModel card)
        {
            if (card == null)
            {
                return null;
            }

            if (card.IsBravatorCard)
            {
                return BravatorCardsProgressService;
            }

            if (card.CardType == GameData.Enums.CardType.Artifact || !string.IsNullOrEmpty(card.ArtifactCode))
            {
                return ArtifactCardsProgressService;
            }

            return card.CardType == GameData.Enums.CardType.Adviser ? AdviserCardsProgressService : FractionCardsProgressService;
        }

        public static bool IsCardUnsealed(string cardCode)
        {
            // False when game data is missing, the code is unknown (null is looked up as an empty
            // string), or the card's service reports it sealed.
            return GameDataManager != null
                   && GameDataManager.Cards.TryGetItem(cardCode ?? string.Empty, out var card)
                   && GetCardsProgressService(card)?.IsUnsealed(cardCode) == true;
        }

        public static bool UnsealCard(string cardCode)
        {
            // Uses the same lookup as IsCardUnsealed and returns the service's Unseal result, or
            // false if the card can't be found.
            return GameDataManager != null
                   && GameDataManager.Cards.TryGetItem(cardCode ?? string.Empty, out var card)
                   && GetCardsProgressService(card)?.Unseal(cardCode) == true;
        }
    }
}
