/*
 * Resting camera move state that only decides what comes next. It checks for a drag first, then
 * any movement key, then a pending target, and otherwise returns null to stay idle. Because of
 * this order, a drag held together with keys or a target starts a drag.
 */
using UnityEngine;

namespace Utils.Camera.CameraMoveStates
{
    public class IdleCameraMoveState : ICameraMoveState
    {
        private readonly CameraMoveStateContext _context;

        public IdleCameraMoveState(CameraMoveStateContext context)
        {
            _context = context;
        }

        public void Update(
            bool mouseDragButtonPressed,
            bool leftMovePressed,
            bool rightMovePressed,
            bool upMovePressed,
            bool downMovePressed,
            Vector3? targetPosition,
            out ICameraMoveState nextCameraMoveState)
        {
            // Uses the drag state's own start rule, so a pointer over the in-game log also
            // prevents dragging from here.
            if (DragCameraMoveState.CanStart(mouseDragButtonPressed))
            {
                nextCameraMoveState = new DragCameraMoveState(_context);
                return;
            }

            if (leftMovePressed || rightMovePressed || upMovePressed || downMovePressed)
            {
                nextCameraMoveState = new KeyCameraMoveState(_context);
                return;
            }
            
            if (targetPosition != null)
            {
                nextCameraMoveState = new TargetCameraMoveState(_context, targetPosition.Value);
                return;
            }

            nextCameraMoveState = null;
        }

        /// <summary>
        /// Nothing to release; idle never adds a blocker.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
