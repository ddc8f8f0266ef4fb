/*
 * Shows a vertical stack of card previews for a node that has a mission, using card prefabs reused
 * through an object container. UpdateView creates the container and the active list on its first
 * call, then returns the previously shown cards to the container. Only when the node has a mission
 * does it lay out one card per distinct card code from the campaign and activate the container.
 * Card sizes and vertical spacing are all multiplied by a player option.
 */
using System.Collections.Generic;
using Bravator.Core;
using Bravator.Core.Domain;
using static Bravator.Core.Domain.Environments.CampaignScope;
using static Bravator.Core.Domain.Environments.GlobalScope;
using Bravator.Core.GameData.Models;
using SceneMain.Containers;
using SceneMain.Prefabs;
using UnityEngine;
using UnityEngine.Pool;
using Utils;

namespace SelectMenu
{
    public class InfoPanelBravatorCardsPreview : MonoBehaviour
    {
        [SerializeField] private float _cardStandardSize = 0.25f;
        [SerializeField] private float _cardSelectSize = 0.45f;
        [SerializeField] private float _spacingBetweenCardsY = 80;
        [SerializeField] private CardPrefab _cardPrefab;
        [SerializeField] private Transform _containerTransform;
        
        private List<CardPrefab> _activeCardPrefabs;
        private ObjectContainer<CardPrefab> _cardPrefabsContainer;
        

        /// <summary>
        /// Read on every use, so a change to the player's card scale takes effect on the next
        /// UpdateView.
        /// </summary>
        private static float AdditionalCardScale => PlayerOptionsManager.Instance.AdditionalCardScale;

        public void UpdateView(ActNode actNode)
        {
            if (_cardPrefabsContainer == null)
                _cardPrefabsContainer = new ObjectContainer<CardPrefab>(() => Instantiate(_cardPrefab));
            if (_activeCardPrefabs == null)
                _activeCardPrefabs = new List<CardPrefab>();
            // The cards go back to the container before the list is cleared, so they can be
            // reused; clearing alone would leave them on screen and no longer tracked.
            if (_activeCardPrefabs.Count > 0)
            {
                DeactivateActiveCardPrefabs();
                _activeCardPrefabs.Clear();
            }

            if (actNode.Mission != null)
            {
                ShowCards(actNode);

                _containerTransform.gameObject.SetActive(actNode.Mission != null);
            }
        }

        private void ShowCards(ActNode actNode)
        {
            // Comes from a shared pool and is released after the loop. It drops repeated codes
            // from the campaign, so each code produces a single card.
            var usedCardsHashset = CollectionPool<HashSet<string>, string>.Get();
            var index = 0;
            foreach (var cardCode in CampaignService.Campaign.GetAllNodeBravatorCards(actNode))
            {
                if(!usedCardsHashset.Add(cardCode))
                    continue;
                var cardPrefab = _cardPrefabsContainer.ActivateItem(_containerTransform);
                var cardModel = GameDataManager.Cards.GetItem(cardCode);
                cardPrefab.Init(cardModel, null, default, false, true, false, false);
                cardPrefab.SetCustomScaleData(_cardStandardSize * AdditionalCardScale, _cardSelectSize * AdditionalCardScale);
                // index grows only for cards actually shown, so skipped duplicates leave no gaps.
                // With spacing 80 and scale 1.5, the third distinct card gets 80 * 1.5 * 2 = 240
                // and sits at y = -240.
                var spacingY = _spacingBetweenCardsY * AdditionalCardScale * index++;
                cardPrefab.CardTransform.localPosition = new Vector3(0,-spacingY,0);
                cardPrefab.SiblingSorting = true;
                _activeCardPrefabs.Add(cardPrefab);
            }
            CollectionPool<HashSet<string>, string>.Release(usedCardsHashset);
        }


        private void DeactivateActiveCardPrefabs()
        {
            foreach (var cardPrefab in _activeCardPrefabs)
            {
                _cardPrefabsContainer.DeactivateItem(cardPrefab);
            }
        }
    }
}
