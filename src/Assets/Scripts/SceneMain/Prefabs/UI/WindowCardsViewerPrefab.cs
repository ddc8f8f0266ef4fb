/*
 * Parents a set of window cards under one container and can shrink all of them at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SceneMain.Prefabs
{
    public class WindowCardsViewerPrefab : MonoBehaviour
    {
        [SerializeField] private Transform _containerTransform;
        private readonly List<BaseWindowCardPrefab> _windowCards = new();

        public void Init(List<BaseWindowCardPrefab> prefabs)
        {
            // Replaces the tracked list, then reparents and activates each given prefab. Cards
            // from an earlier Init are no longer tracked but are not removed.
            _windowCards.Clear();
            foreach (var prefab in prefabs)
            {
                prefab.transform.SetParent(_containerTransform);
                prefab.gameObject.SetActive(true);
                _windowCards.Add(prefab);
            }
        }

        public void ShrinkAllCards()
        {
            foreach (var card in _windowCards)
            {
                card.Shrink();
            }
        }
    }
}
