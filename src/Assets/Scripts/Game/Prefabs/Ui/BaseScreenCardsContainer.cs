/*
 * Shows played cards as a fanned-out preview inside a UI container and later flies them away. A
 * subclass calls ShowCardPreview to spawn a card with a countdown stored in _items. Each frame,
 * OnUpdate decrements every countdown and eases each card toward its slot in the formation. It
 * hands a card to RemoveCard once its time runs out, or when a key is pressed after the skip
 * delay. RemoveCard drops the entry and starts a curve flight to the subclass's TargetAfterRemove.
 * MoveCardToTarget spawns a card that flies straight to a target and never enters the preview
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData;
using SceneMain.Components;
using SceneMain.Helpers;
using SceneMain.Prefabs;
using UnityEngine;
using UnityEngine.Events;
using Input = UnityEngine.Input;

namespace Assets.Scripts.SceneMain.Prefabs.Ui
{
    public abstract class BaseScreenCardsContainer : MissionMonoBehaviour, IOnMissionInitConsumer
    {
        [SerializeField]
        private CardPrefab _prefab = default;
        [SerializeField]
        private Transform _container = default;
        
        /// <summary>
        /// Destination every previewed card flies to when it leaves the formation; each subclass
        /// supplies its own.
        /// </summary>
        protected abstract Vector3 TargetAfterRemove { get; }

        public abstract void OnMissionInit();

        /// <summary>
        /// Maps each previewed card instance to its remaining preview time in seconds; a card stays
        /// in here only while it is laid out in the formation.
        /// </summary>
        private Dictionary<CardPrefab, float> _items = new Dictionary<CardPrefab, float>();

        protected void ShowCardPreview(IPlayableCard card, Vector3 start, float time)
        {
            var cardPrefab = GetCard(card, start);
            // Each call instantiates a new card, so the key is always new and Add cannot hit a
            // duplicate.
            _items.Add(cardPrefab, time);
        }

        protected void MoveCardToTarget(IPlayableCard card, Vector3 target)
        {
            // Spawned at the container's default position because no start is given, then flown
            // with the same fly time and scale as removed cards; it is never added to _items, so
            // OnUpdate neither lays it out nor removes it.
            var cardPrefab = GetCard(card);
            cardPrefab.CurveFly.Init(
                target,
                cardPrefab.Image.rectTransform.position,
                GameDataManager.Instance.UiSettings.ScreenCardContainerFlyTimeToTarget,
                true,
                GameDataManager.Instance.UiSettings.ScreenCardContainerScale,
                0
            );
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            var index = 0;
            // Iterates a snapshot array so RemoveCard can delete entries from _items mid-loop;
            // time is the value from before this frame's decrement.
            foreach (var (cardPrefab, time) in _items.ToArray())
            {
                // Bravator cards and player cards each use their own preview duration, which only
                // affects the skip check below.
                var previewTime = cardPrefab.IsBravatorCard
                    ? GameDataManager.Instance.UiSettings.BravatorScreenCardContainerPreviewTimeSec
                    : GameDataManager.Instance.UiSettings.PlayerScreenCardContainerPreviewTimeSec;
                _items[cardPrefab] = time - Time.deltaTime;
                // Uses the pre-decrement value, so a card with 0.01 s left gets one more layout
                // frame and is removed on the next frame, once its stored time is at or below 0.
                if (time > 0)
                {
                    var setting = GameDataManager.Instance.UiSettings;
                    var screenCardsSettings = setting;
                    var targetPosition = MathUtils.GetCardFormationPosition(
                        index,
                        _items.Count,
                        screenCardsSettings.ScreenCardContainerOffsetX,
                        screenCardsSettings.ScreenCardContainerOffsetY,
                        screenCardsSettings.ScreenCardContainerOffsetZRotate,
                        1);
                    // Lerp with deltaTime times speed moves the card a fraction of the remaining
                    // distance each frame, easing it in rather than snapping.
                    cardPrefab.transform.localPosition = Vector3.Lerp(cardPrefab.transform.localPosition, targetPosition, Time.deltaTime * setting.ScreenCardContainerSpeed);
                    // A key press skips a card only after it has been shown longer than the skip
                    // delay: with a 3 s preview and a 0.5 s delay, time must be below 2.5.
                    if (Input.anyKeyDown && time < previewTime - setting.ScreenCardContainerSkipDelay)
                    {
                        RemoveCard(cardPrefab);
                    }
                }
                else
                {
                    RemoveCard(cardPrefab);
                }
                index++;
            }
        }

        private void RemoveCard(CardPrefab card)
        {
            _items.Remove(card);
            // First sibling draws the departing card behind the cards still in the container while
            // it flies off.
            card.transform.SetAsFirstSibling();
            card.CurveFly.Init(
                TargetAfterRemove,
                card.Image.rectTransform.position,
                GameDataManager.Instance.UiSettings.ScreenCardContainerFlyTimeToTarget,
                true,
                GameDataManager.Instance.UiSettings.ScreenCardContainerScale,
                0
            );
        }

        private CardPrefab GetCard(IPlayableCard card, Vector3? start = null)
        {
            // start, when given, is applied as a world position before Init.
            var prefab = Instantiate(_prefab, _container);
            if (start != null)
            {
                prefab.transform.position = (Vector3)start;
            }
            prefab.Init(card, false, null);
            
            var scale = GameDataManager.Instance.UiSettings.ScreenCardContainerScale;
            prefab.SetCustomScaleData(scale, scale);
            prefab.Trail.gameObject.SetActive(true);
            return prefab;
        }
    }
}
