/*
 * Plays a card-reshuffle animation. On Awake it registers for the mission's DeckReshuffled event
 * and builds a reusable card container whose factory makes cards showing the campaign fraction's
 * card-back sprite. Each reshuffle event then activates a configured number of cards from that
 * container and starts their flight.
 */
using System.Collections.Generic;
using Global;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain.Containers;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class ReshuffleDeckController : EntityPrefab,
        IMissionEventConsumer<DeckReshuffledEventArgs>
    {
        [SerializeField] private ReshuffleCardPrefab _cardPrefab;
        [SerializeField] private RectTransform _container;

        private ReusableEntityPrefabContainer<ReshuffleCardPrefab> _cardContainer;
        private Sprite _fractionCardBackSprite;

        private void Awake()
        {
            Core.MissionEnvironment.MissionMessenger.Register(MissionEvent.DeckReshuffled, this);

            var fractionId = Core.CampaignEnvironment.CampaignService.Campaign.FractionCode;
            var cardBackImageCode = GameDataManager.Instance.Fractions[fractionId].CardBackImageCode;
            // The sprite is loaded once here, and every card the container creates shares it.
            _fractionCardBackSprite = AssetBundleLoader.GetSprite(cardBackImageCode);

            // The factory lambda calls CreateCard, so new cards are instantiated under _container
            // with the cached card back.
            _cardContainer = new ReusableEntityPrefabContainer<ReshuffleCardPrefab>(
                () => CreateCard(_fractionCardBackSprite), _container);
        }

        public void Consume(DeckReshuffledEventArgs eventArgs)
        {
            // The count is read from the UI settings on every event; a count of zero or less
            // activates no cards.
            for (var i = 0; i < GameDataManager.Instance.UiSettings.ReshuffleDeckCardCount; i++)
            {
                _cardContainer.ActivateItem().StartFly();
            }
        }

        private readonly List<ReshuffleCardPrefab> _cards = new List<ReshuffleCardPrefab>();

        private ReshuffleCardPrefab CreateCard(Sprite sprite)
        {
            // The card is parented to the same container that is passed to the reusable container.
            var card = Instantiate(_cardPrefab, _container);
            card.Init(sprite);
            return card;
        }
    }
}
