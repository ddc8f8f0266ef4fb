/*
 * Temporarily moves a card out of its container into an instantiated GridForceCanvas so it can
 * draw with a different sorting, then puts it back. Init must run first to create that canvas
 * among the container's children. SortingOn and SortingOff take the card's MonoBehaviour as the
 * sender. OnDisable returns the moved children and hides the canvas.
 */
using System;
using SceneMain.UIComponents;
using UnityEngine;

namespace Utils.UtilComponents
{
    public class GridOverrideSortingComponent : MonoBehaviour
    {
        private RectTransform _forceCanvas;
        private Transform _container;
        
        public void Init(Transform container, bool activeOnInit = false)
        {
            CreateForceCanvas(container);
            _forceCanvas.gameObject.SetActive(activeOnInit);
        }
        
        public void SortingOff(object sender, EventArgs e)
        {
            Transform cardTransform = (sender as MonoBehaviour).transform;
            DetachChild(cardTransform);
            
            _forceCanvas.gameObject.SetActive(false);
        }

        public void SortingOn(object sender, EventArgs e)
        {
            RectTransform cardTransform = (sender as MonoBehaviour).GetComponent<RectTransform>();
            // The canvas takes the card's sibling slot, so it sits where the card was in the
            // container's order.
            int lastIndex = cardTransform.GetSiblingIndex();
            
            _forceCanvas.SetSiblingIndex(lastIndex);
            cardTransform.SetParent(_forceCanvas);
            // After the card is reparented it is moved to the canvas position.
            cardTransform.position = _forceCanvas.position;

            _forceCanvas.gameObject.SetActive(true);
        }
        
        private void CreateForceCanvas(Transform root)
        {
            var sceneGridForceCanvas = Resources.Load<RectTransform>("GridForceCanvas");
            var forceCanvas = Instantiate(sceneGridForceCanvas, root);
            _forceCanvas = forceCanvas;
            _container = root;
        }

        private void DetachChild(Transform cardTransform)
        {
            // The card returns to the container at the canvas's current index, which restores its
            // place in the order.
            int lastIndex = _forceCanvas.GetSiblingIndex();
            cardTransform.SetParent(_container);
            cardTransform.SetSiblingIndex(lastIndex);
        }

        private void OnDisable()
        {
            for (int i = 0; i < _forceCanvas.childCount; i++)
            {
                Transform child = _forceCanvas.GetChild(i);
                DetachChild(child);
            }
            _forceCanvas.gameObject.SetActive(false);
        }
    }
}
