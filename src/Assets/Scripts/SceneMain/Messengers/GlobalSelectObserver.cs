/*
 * Keeps at most one globally selected item, using a static registry of selectable items keyed by
 * Guid. TrySelect toggles: picking the current item deselects it, and picking another deselects
 * the old one first. Callbacks go to the instance first registered under an id, which can differ
 * from the object passed in. Reset empties everything without calling any deselect callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.UtilComponents;

namespace SceneMain.Messengers
{
    public static class GlobalSelectObserver
    {
        private static readonly Dictionary<Guid, IGlobalSelectable> _items = new Dictionary<Guid, IGlobalSelectable>();
        public static IGlobalSelectable SelectedItem { get; private set; }

        public static void Reset()
        {
            SelectedItem = null;
            _items.Clear();
        }

        public static void TrySelect(IGlobalSelectable item)
        {
            // While no mission is active or selection is locked, the call is dropped and the item
            // is not registered.
            if (!Core.MissionEnvironment.IsActive || MainController.Instance.IsSelectLocked)
            {
                return;
            }
            
            if (!_items.Keys.Contains(item.Id))
            {
                _items.Add(item.Id, item);
            }

            if (SelectedItem != null && SelectedItem.Id == item.Id)
            {
                // The toggle-off path calls the object passed in, not the registered instance.
                item.OnGlobalDeselect();
                SelectedItem = null;
                return;
            }

            if (SelectedItem != null && _items.TryGetValue(SelectedItem.Id, out var newSelectedItem))
            {
                newSelectedItem.OnGlobalDeselect();
            }

            SelectedItem = item;

            _items[SelectedItem.Id].OnGlobalSelect();
        }
        
        public static void ClearSelection()
        {
            if (SelectedItem != null && _items.TryGetValue(SelectedItem.Id, out var newSelectedItem))
            {
                newSelectedItem.OnGlobalDeselect();
            }
                
            SelectedItem = null;
        }

        public static IGlobalSelectable GetCurrentSelectedInstanceItem()
        {
            if (SelectedItem != null && _items.TryGetValue(SelectedItem.Id, out var newSelectedItem))
            {
                return newSelectedItem;
            }

            return null;
        }

        public static void RemoveItem(IGlobalSelectable item)
        {
            _items.Remove(item.Id);
            // Removing the selected item also deselects it, through the object passed in.
            if (SelectedItem != null && item.Id == SelectedItem.Id)
            {
                item.OnGlobalDeselect();
                SelectedItem = null;
            }
        }
    }
}
