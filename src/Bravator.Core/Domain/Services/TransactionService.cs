/*
 * Runs transactions against a mission. Each transaction receives this service, so it can reach the
 * mission's gold, deck, redraw, world, castle, status, mission and perk services. Process builds a
 * context from the transaction's card when none is given and refuses all work once the mission is
 * finished. It then marks the context completed or failed by the transaction's result.
 * TryPayForCard is the payment step for playing a card: it checks that the card can be played and
 * then pays its price in gold.
 */
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.GameData;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.Domain.Services
{
    public class TransactionService : ITransactionService
    {
        public TransactionService(IMissionDataManager missionDataManager, IGameDataManager gameDataManager, MissionMessenger messenger,
            GoldService goldService, PlayerDeckService playerDeckService, RedrawService redrawService, WorldService worldService,
            CastleService castleService, StatusObserver statusObserver, MissionService missionService, PerkService perkService)
        {
            MissionDataManager = missionDataManager;
            GameDataManager = gameDataManager;
            Messenger = messenger;
            GoldService = goldService;
            PlayerDeckService = playerDeckService;
            RedrawService = redrawService;
            WorldService = worldService;
            CastleService = castleService;
            StatusObserver = statusObserver;
            MissionService = missionService;
            PerkService = perkService;
        }

        public IMissionDataManager MissionDataManager { get; }
        public IGameDataManager GameDataManager { get; }
        public MissionMessenger Messenger { get; }
        public GoldService GoldService { get; }
        public PlayerDeckService PlayerDeckService { get; }
        public RedrawService RedrawService { get; }
        public WorldService WorldService { get; }
        public CastleService CastleService { get; }
        public StatusObserver StatusObserver { get; }
        public MissionService MissionService { get; }
        public PerkService PerkService { get; }

        public bool Process(ITransaction transaction, TransactionContext context = null)
        {
            // A caller can pass its own context to see the outcome. Otherwise a new context is
            // built around the transaction's card.
            context ??= new TransactionContext(transaction.MissionCard);
            if (MissionService.IsFinished)
            {
                // This early return skips the playability refresh below.
                context.Fail("Mission is finished");
                return false;
            }
            // A failing transaction may already have failed the context with its own message.
            // Fail(null) is used only when the transaction left the context unprocessed.
            var result = transaction.Process(this, context);
            if (result)
            {
                context.Complete();
            }
            else if (!context.IsProcessed)
            {
                context.Fail(null);
            }
            // Playability is refreshed after every attempt that reached the transaction, whether
            // it succeeded or failed.
            PlayerDeckService.UpdateCanPlay();
            return result;
        }

        public bool TryPayForCard(MissionCard missionCard, TransactionContext context)
        {
            // The error key starts as the not-in-hand error, so a null card gets that message. For
            // a present card, CanPlay overwrites the key.
            var errorKey = PlayerDeckService.NotInHandError;
            if (missionCard == null || !PlayerDeckService.CanPlay(missionCard, out errorKey))
            {
                context.Fail(LocalizationDataManager.TryTranslate(errorKey));
                return false;
            }
            // A failed gold payment returns false without failing the context here, which leaves
            // Process to fail it with a null message.
            return GoldService.Pay(missionCard.CardData.Price);
        }
    }
}
