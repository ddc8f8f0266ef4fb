/*
 * Adds two-page paging to an encyclopedia state. The current double-page index is kept here, and
 * BaseInit, PageUp and PageDown all go through ChangePage, which updates the page-count texts and
 * arrow flags before asking the subclass to redraw through UpdateContent. The controller reads
 * these properties after each page change to refresh its buttons and labels.
 */
namespace SceneEncyclopedia
{
    public abstract class BasePagesEncyclopediaState : BaseEncyclopediaState, IEncyclopediaState
    {
        private int _currentDoublePageIndex;

        public string LeftPageCountText { get; private set; }
        public string RightPageCountText { get; private set; }
        public bool ShowPageUp { get; private set; }
        public bool ShowPageDown { get; private set; }
        public abstract EncyclopediaModeType Type { get; }

        protected abstract int MaxDoublePageIndex { get; }

        public abstract void FilterToggleChanged(EncyclopediaGroupType groupType,
            EncyclopediaFilterType activeFilter);

        #region methods for call

        protected IEncyclopediaState BaseInit(int doublePageIndex)
        {
            _currentDoublePageIndex = doublePageIndex;

            ChangePage(_currentDoublePageIndex);

            return this;
        }

        public void PageUp()
        {
            var newDoublePageIndex = _currentDoublePageIndex + 1;
            // Moves are clamped: a step past MaxDoublePageIndex or below zero is ignored and the
            // content is not redrawn.
            if (newDoublePageIndex <= MaxDoublePageIndex)
                ChangePage(newDoublePageIndex);
        }

        public void PageDown()
        {
            var newDoublePageIndex = _currentDoublePageIndex - 1;
            if (newDoublePageIndex >= 0)
                ChangePage(newDoublePageIndex);
        }

        #endregion

        protected void ChangePage(int doublePageIndex)
        {
            // Pages are numbered from 1, two per spread. With MaxDoublePageIndex 2 the total is 6,
            // so index 0 gives "1/6" and "2/6", and index 2 gives "5/6" and "6/6".
            var leftPageIndex = doublePageIndex * 2 + 1;
            var maxPageIndex = MaxDoublePageIndex * 2 + 2;

            // A book with a single spread shows no page counters.
            if (MaxDoublePageIndex != 0)
            {
                LeftPageCountText = $"{leftPageIndex}/{maxPageIndex}";
                RightPageCountText = $"{leftPageIndex + 1}/{maxPageIndex}";
            }
            else
            {
                LeftPageCountText = string.Empty;
                RightPageCountText = string.Empty;
            }

            // The up arrow hides once the right page is the last one; with MaxDoublePageIndex 0, 1
            // + 1 equals 2, so it is hidden.
            ShowPageUp = leftPageIndex + 1 != maxPageIndex;
            ShowPageDown = doublePageIndex > 0;

            _currentDoublePageIndex = doublePageIndex;

            UpdateContent();
        }

        protected abstract void UpdateContent();

        protected int CurrentDoublePageIndex => _currentDoublePageIndex;
    }
}
