using System;
using System.Collections.Generic;
using Utils.UtilComponents;

namespace SceneMain.Messengers
{
    /// <summary>
    /// Selection over items of type TM, keyed by their Guid of type T. At most one item is selected
    /// at a time, and OnSelectedChanged fires after a change. When nothing is selected, SelectedId
    /// holds default(T). Selecting the same id again toggles it off. For example, Select(a) then
    /// Select(a) leaves nothing selected and fires the event twice.
    /// </summary>
    public class LocalSelectObserver<T, TM> where T : IEquatable<T> where TM : class, ILocalSelectable<T>
    {
        private readonly Dictionary<T, TM> _items = new Dictionary<T, TM>();
        private TM _selectedItem = null;
        public T SelectedId;
        public TM SelectedItem => _selectedItem;

        public void Add(TM item)
        {
            // Dictionary.Add throws if an item with the same Guid is already present.
            _items.Add(item.Guid, item);
        }

        public void Select(T id)
        {
            var isNeedToUnselect = Equals(SelectedId, id);
            if (isNeedToUnselect)
            {
                ClearSelection();
                return;
            }
            
            // If the id is unknown, the old selection is still cleared and the event still fires,
            // leaving nothing selected.
            ClearSelectionInner();
            if (_items.TryGetValue(id, out var newSelectedItem))
            {
                newSelectedItem.SelectLocal();
                _selectedItem = newSelectedItem;
                SelectedId = id;
            }

            OnSelectedChanged?.Invoke();
        }
        
        public void Deselect(T guid)
        {
            if (Equals(SelectedId, guid))
            {
                ClearSelection();
            }
        }

        public void ClearSelection()
        {
            if (ClearSelectionInner())
            {
                OnSelectedChanged?.Invoke();
            }
        }
        
        private bool ClearSelectionInner()
        {
            if (_selectedItem == null)
            {
                return false;
            }
            
            // Reads the item by SelectedId, so the selected item must still be in the dictionary.
            _items[SelectedId].DeselectLocal();
            _selectedItem = null;

            SelectedId = default;

            return true;
        }

        public delegate void SelectedChangedEventHandler();

        public event SelectedChangedEventHandler OnSelectedChanged;
    }
}
