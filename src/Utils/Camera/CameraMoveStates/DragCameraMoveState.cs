/*
 * Camera move state for dragging the view with the mouse. While the drag button is held, it pans
 * the controller's transform by the mouse movement converted to world units. On release it hands
 * over to a target, post-move or idle state. A drag outside the UI adds a global blocker keyed by
 * the controller's instance ID, and Dispose removes it.
 */
using UnityEngine;

namespace Utils.Camera.CameraMoveStates
{
    public class DragCameraMoveState : ICameraMoveState
    {
        private readonly CameraMoveStateContext _context;
        
        /// <summary>
        /// Mouse screen position at the previous held frame; null until the first held frame.
        /// </summary>
        private Vector3? _dragOrigin;
        // Last drag-vector is stored to translate camera position one more time after drag end,
        // for better quality of UX
        private Vector3? _lastDragVector;

        public DragCameraMoveState(CameraMoveStateContext context)
        {
            _context = context;
        }

        /// <summary>
        /// A drag can start only while the drag button is held and the pointer is not over the
        /// in-game log.
        /// </summary>
        public static bool CanStart(bool mouseDragButtonPressed)
        {
            return mouseDragButtonPressed && !SceneMain.InGameLogController.Instance.IsHoveringOverLog;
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
            // On release a pending target wins, then a post-move that reuses the last applied
            // drag, and otherwise idle.
            if (!mouseDragButtonPressed)
            {
                if(targetPosition != null)
                {
                    nextCameraMoveState = new TargetCameraMoveState(_context, targetPosition.Value);
                }
                else if (_lastDragVector != null)
                {
                    nextCameraMoveState = new PostMoveCameraMoveState(_context, _lastDragVector.Value);
                }
                else
                {
                    nextCameraMoveState = new IdleCameraMoveState(_context);
                }

                return;
            }
            
            nextCameraMoveState = null;
            
            // The first held frame only records the origin, so no move happens until there is a
            // previous mouse position.
            if (_dragOrigin == null)
            {
                _dragOrigin = Input.mousePosition;
                return;
            }

            var dragDistance = Vector2.Distance(Input.mousePosition, _dragOrigin.Value);

            // Turns the pixel delta into viewport fractions; for a full-screen camera, 108 px on a
            // 1080-px-high screen gives 0.1.
            var pos = _context.Controller.Camera.ScreenToViewportPoint(Input.mousePosition - _dragOrigin.Value);

            _dragOrigin = Input.mousePosition;

            var verticalSize = _context.Controller.Camera.orthographicSize * 2f;
            // The fraction is multiplied by the view height in world units and negated so content
            // follows the mouse. For example, y 0.1 with orthographic size 5 (height 10) moves the
            // camera -1 unit.
            var move = new Vector2(-pos.x * verticalSize, -pos.y * verticalSize);

            // A move is applied and remembered only when the position block accepts it; a rejected
            // move leaves the previous drag vector in place.
            if (_context.CameraPositionBlock.PositionCheck(move))
            {
                _context.Controller.transform.Translate(move, Space.World);
                _lastDragVector = move;
            }

            // dragDistance is in screen pixels. A blocker is added on every frame the mouse moves
            // more than 0.2 px while the pointer is not over UI.
            if (dragDistance > 0.2 && !SceneMain.RayCastController.RayCastHitOnUi())
            {
                SceneMain.Messengers.GlobalBlockerObserver.Instance?
                    .AddBlocker(_context.Controller.GetInstanceID(), null, true, false);
            }
        }

        /// <summary>
        /// Removes the blocker under the same instance ID; the null-conditional skips this when no
        /// observer instance exists.
        /// </summary>
        public void Dispose()
        {
            SceneMain.Messengers.GlobalBlockerObserver.Instance?
                           .RemoveBlocker(_context.Controller.GetInstanceID());
        }
    }
}
