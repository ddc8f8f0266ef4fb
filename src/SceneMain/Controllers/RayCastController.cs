/*
 * Turns the mouse pointer into hover and click behavior on 2D scene objects. Each frame Update
 * checks whether selection is unlocked on MainController, then either refreshes hover through
 * HoverUpdate or drops the tile highlight, while Click is called from outside. Both paths ignore a
 * pointer over UI and find the object under the cursor through GetPayCastProvider, which picks the
 * active provider with the highest SelectPriority. The class keeps two pieces of hover state, the
 * highlighted tile and the last hovered object, which ClearTileHover and ClearHover reset.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace SceneMain
{
    public class RayCastController : MonoBehaviour
    {
        /// <summary>
        /// Tile highlighted with HoverIn; tracked apart from the general hover object, so a tile
        /// and another hovered object can both be highlighted at once.
        /// </summary>
        private TilePrefab _hoveredTilePrefab;
        private IRayCastHoverable _lastHoverableObject;

        private void Update()
        {
            if (MainController.Instance == null)
            {
                Debug.LogError("MonoController - Update: MainController has no Instance!");
                return;
            }

            if (MainController.Instance.IsSelectUnlocked)
            {
                HoverUpdate();
            } else
            {
                ClearTileHover();
            }
        }

        public void Click()
        {
            if (!MainController.Instance.IsSelectUnlocked)
            {
                return;
            }
            
            if (RayCastHitOnUi())
            {
                return; 
            }
            
            // The topmost provider decides: if it offers a select object it is selected, otherwise
            // its click object is clicked, and a click on empty space or on a provider with
            // neither clears the selection.
            var rayCastProvider = GetPayCastProvider(false, out _);
            var selectProvider = rayCastProvider?.SelectObject;
            if (selectProvider != null)
            {
                // Hover is cleared before selecting so the hover cursor and highlight are reset on
                // the object being selected.
                ClearHover();
                GlobalSelectObserver.TrySelect(selectProvider);
            }
            else if (rayCastProvider?.ClickObject != null)
            {
                rayCastProvider.ClickObject.Click();
            }
            else
            {
                GlobalSelectObserver.ClearSelection();
            }
        }

        public void UnlockAndClearSelection()
        {
            MainController.Instance.UnlockSelect();
            GlobalSelectObserver.ClearSelection();
        }

        /// <summary>
        /// Listens for all hoverable objects.
        /// </summary>
        private void HoverUpdate()
        {
            IRayCastHoverable hoverableObject = null;
            if (!RayCastHitOnUi())
            {
                var rayCastProvider = GetPayCastProvider(true, out TilePrefab tilePrefab);
                hoverableObject = rayCastProvider?.HoverObject;

                if (tilePrefab != null)
                {
                    if (_hoveredTilePrefab != null)
                    {
                        // Instance IDs compare the Unity objects, so staying over the same tile on
                        // later frames does not repeat HoverIn.
                        if (_hoveredTilePrefab.GetInstanceID() != tilePrefab.GetInstanceID())
                        {
                            _hoveredTilePrefab.HoverOut();
                            tilePrefab.HoverIn();
                            _hoveredTilePrefab = tilePrefab;
                        }
                    }
                    else
                    {
                        tilePrefab.HoverIn();
                        _hoveredTilePrefab = tilePrefab;
                    }
                }
            }
            else
            {
                ClearTileHover();
            }
            
            if (hoverableObject == null)
            {
                ClearHover();
                return;
            }

            var currentSelectedInstanceItem = GlobalSelectObserver.GetCurrentSelectedInstanceItem();
            // The currently selected item gets no hover effect; items are matched by Id, not by
            // reference.
            if (currentSelectedInstanceItem != null && hoverableObject.Id == currentSelectedInstanceItem.Id)
            {
                return;
            }

            // Hover-in runs only when the hovered object changes, so RayCastHoverIn fires once on
            // entry rather than every frame.
            if (hoverableObject != _lastHoverableObject)
            {
                ClearHover();
                hoverableObject.RayCastHoverIn();
                _lastHoverableObject = hoverableObject;

                // The magnifier cursor is skipped while a CampPrefabBase is selected, the same
                // condition ClearHover uses before restoring the default cursor.
                if (CursorController.Instance != null && currentSelectedInstanceItem is not CampPrefabBase)
                {
                    CursorController.Instance.TryChangeState(CursorState.Magnifier);
                }
            }
        }

        private void ClearTileHover()
        {
            if (_hoveredTilePrefab != null)
            {
                _hoveredTilePrefab.HoverOut();
                _hoveredTilePrefab = null;
            }
        }

        public void ClearHover()
        {
            // A destroyed Unity object compares equal to null through Unity's overloaded operator
            // while its C# reference remains set, so Unity objects are checked that way and other
            // implementations by plain reference.
            if (_lastHoverableObject is UnityEngine.Object o ? o != null : _lastHoverableObject != null)
            {
                var currentSelectedInstanceItem = GlobalSelectObserver.GetCurrentSelectedInstanceItem();
                if (CursorController.Instance != null && currentSelectedInstanceItem is not CampPrefabBase)
                {
                    CursorController.Instance.TryChangeState(CursorState.Default);
                }
                HighlightController.Instance.ClearHoverItems();
                
                _lastHoverableObject.RayCastHoverOut();
                _lastHoverableObject = null;
            }
        }
        
        /// <summary>
        /// Returns top most raycast provider
        /// </summary>
        /// <returns></returns>
        private IRayCastProvider GetPayCastProvider(bool withTile, out TilePrefab tilePrefab)
        {
            // The pointer is converted through Camera2DController, then a ray with zero direction
            // works as a point query returning the colliders under that point, at most 20 of them.
            var mousePosition = MainController.Instance.Camera2DController.GetWorldToScreenPoint(Input.mousePosition);
            var hitArray = new RaycastHit2D[20];
            int hitItems = Physics2D.RaycastNonAlloc(mousePosition, Vector2.zero, hitArray);

            IRayCastProvider resultProvider = null;
            int resultIdx = int.MinValue;
            
            tilePrefab = null;
            
            for (int i = 0; i < hitItems; i++)
            {
                var hit = hitArray[i];

                var providers = hit.transform.GetComponentsInParent<IRayCastProvider>();
                foreach (var provider in providers)
                {
                    if (!provider.IsActive)
                    {
                        continue;
                    }

                    // Strict greater-than keeps the first provider on ties, so priorities 2, 5, 5
                    // pick the first 5; starting from int.MinValue lets any active provider win.
                    if (provider.SelectPriority > resultIdx)
                    {
                        resultProvider = provider;
                        resultIdx = provider.SelectPriority;
                    }

                    // The tile is recorded regardless of priority; if several tiles are hit, the
                    // last one seen is returned.
                    if (withTile && provider is TilePrefab provider1)
                    {
                        tilePrefab = provider1;
                    }
                }
            }

            return resultProvider;
        }
        
        public static bool RayCastHitOnUi()
        {
            var currentInputModule = EventSystem.current.currentInputModule;
            // Relies on the active input module being a CustomInputModule; only pointer hits found
            // by a GraphicRaycaster count as being over UI.
            return ((CustomInputModule)currentInputModule).IsPointerOverGameObject<GraphicRaycaster>();
        }
    }
}
