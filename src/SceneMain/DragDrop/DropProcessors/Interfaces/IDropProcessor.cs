/*
 * Contracts that handle a drag-and-drop release. The base checks whether a drop or a hover is
 * allowed and then does the drop; the target version adds a hit id, a cursor state and hover in
 * and out.
 */
using UnityEngine;

namespace SceneMain.DragDrop.DropProcessors
{
    public interface IDropProcessor
    {
        bool CanDrop();
        bool CanHover();
        DropResult Drop();
    }

    public interface ITargetDropProcessor : IDropProcessor
    {
        /// <summary>
        /// Identifies the hit object this processor is bound to.
        /// </summary>
        int HitId { get; }
        CursorState HoverCursorState { get; }
        void HoverIn();
        void HoverOut();
    }
}
