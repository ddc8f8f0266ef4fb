/*
 * Shows per-element counters on an arc inside the bar's rect. Awake registers for element-change
 * events, builds a container of per-element prefabs and renders once. Each change re-renders from
 * ElementObserver.ElementLevels: elements below level 1 are hidden, and the rest take consecutive
 * arc slots in element order. Slot positions are computed lazily and cached.
 */
using System.Collections.Generic;
using Global;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using SceneMain.Containers;
using SceneMain.Prefabs.Ui;
using UnityEngine;
using Utils;

namespace SceneMain
{
    public class OverallElementsBarController : EntityPrefab,
        IMissionEventConsumer<OverallElementsChangedEventArgs>
    {
        private UniqueObjectDictionaryContainer<ElementCode, OverallElementPrefab> _overallElementsContainer;
        /// <summary>
        /// Static, so the cached positions outlive this instance and every bar reuses whatever
        /// positions were computed first.
        /// </summary>
        private static readonly List<Vector2> _cachedPositions = new List<Vector2>();
        private RectTransform _barRectTransform;
        
        [SerializeField]
        private OverallElementPrefab _overallElementPrefab;
        [SerializeField]
        private Transform _overallElementsParent;

        private void Awake()
        {
            _barRectTransform = GetComponent<RectTransform>();
            Core.MissionEnvironment.MissionMessenger
                .Register<OverallElementsChangedEventArgs>(MissionEvent.OverallElementsChanged, this);

            _overallElementsContainer = new UniqueObjectDictionaryContainer<ElementCode, OverallElementPrefab>(
                _overallElementsParent, GameObjectActivationMode.MoveTransform);
            
            UpdateView();
        }

        public void Consume(OverallElementsChangedEventArgs eventArgs)
        {
            UpdateView();
        }

        private void UpdateView()
        {
            var elementLevels = Core.MissionEnvironment.ElementObserver.ElementLevels;
            var listPositionIndex = 0;
            // The loop starts at 1, so ElementLevels[0] is never shown; each index i is cast to an
            // ElementCode.
            for (var i = 1; i < elementLevels.Length; i++)
            {
                var count = elementLevels[i];
                var element = (ElementCode)i;
                
                if (count < 1)
                {
                    _overallElementsContainer.TryDeactivateItem(element);
                    continue;
                }

                // Only shown elements advance the slot, so hidden ones leave no gap; e.g. levels
                // [x, 0, 2, 1] put element 2 in slot 0 and element 3 in slot 1.
                listPositionIndex++;
                // The value is copied into a per-iteration local so the factory lambda captures
                // this slot rather than the changing outer counter.
                var positionIndex = listPositionIndex - 1;
                var overallElementPrefab = _overallElementsContainer.GetOrActivateItem(element,
                    () => CreateOverallElementPrefab(positionIndex, element));
                // Set on every pass because an element's slot shifts when elements before it
                // appear or disappear.
                overallElementPrefab.transform.localPosition = GetPosition(positionIndex);
                overallElementPrefab.UpdateView(count);
                    
            }
        }

        private OverallElementPrefab CreateOverallElementPrefab(int positionIndex, ElementCode elementCode)
        {
            var item = Instantiate(_overallElementPrefab, GetPosition(positionIndex), Quaternion.identity);
            item.Init(elementCode);
            
            return item;
        }

        private Vector3 GetPosition(int positionIndex)
        {
            // Slots are requested in increasing order from 0 on each pass, so list index n always
            // holds slot n when it is found here.
            if (_cachedPositions.Count > positionIndex)
            {
                return _cachedPositions[positionIndex];
            }
            
            // Half the bar width minus half a sprite keeps sprites inside the bar; e.g. width 200
            // and sprite size 40 give a radius of 80.
            var radius = _barRectTransform.rect.width / 2f - _overallElementPrefab.ElementSpriteSize / 2f;
            
            // Each slot is 0.65 radians further round from straight down: slot 0 is (0, -r) and
            // slot 1 is about (0.61r, -0.80r).
            const float angle = 0.65f;
            var verticalOffset = positionIndex * angle;
            var verticalOffsetCos = radius * Mathf.Cos(verticalOffset);
            var horizontalOffsetSin = radius * Mathf.Sin(verticalOffset);
            var position = new Vector3(horizontalOffsetSin, -verticalOffsetCos);
            _cachedPositions.Add(position);

            return position;
        }
    }
}
