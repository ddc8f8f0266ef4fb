/*
 * Outcome of a drop: whether the card may be played and, when the drop had a board position, where
 * that was.
 */
using JetBrains.Annotations;
using Bravator.Core.Common;

namespace SceneMain.DragDrop
{
    public class DropResult
    {
        public DropResult(bool canPlayCard, [CanBeNull] Point? location = null)
        {
            CanPlayCard = canPlayCard;
            Location = location;
        }

        public bool CanPlayCard { get; }

        /// <summary>
        /// Null for untargeted drops, such as adviser cards and untargeted spells.
        /// </summary>
        [CanBeNull] public Point? Location { get; }
    }
}
