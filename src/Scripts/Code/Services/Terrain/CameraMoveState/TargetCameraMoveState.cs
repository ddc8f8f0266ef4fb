/*
 * Pans the camera toward a fixed point at the player's indicator focus speed until it is within
 * 0.5 units, then switches to idle. Drag input or any direction key abandons the target; the key
 * case restarts KeyCameraMoveState at its start speed.
 */
using UnityEngine;
using Utils;

namespace Utils.Camera.CameraMoveStates
{
    public class TargetCameraMoveState : ICameraMoveState
    {
        private const float TargetReachDistance = 0.5f;
        private readonly CameraMoveStateContext _context;
        private readonly Vector3 _targetPosition;
        private readonly float _cameraSpeed;

        public TargetCameraMoveState(CameraMoveStateContext context, Vector3 target)
        {
            _cameraSpeed = PlayerOptionsManager.Instance.CurrentIndicatorFocusSpeed;
            _context = context;
            // Adds the camera's current z, so a target with z 0 keeps the camera at its current
            // depth.
            _targetPosition = target + new Vector3(0, 0, context.Controller.transform.position.z);
        }

        public void Update(bool mouseDragButtonPressed, bool leftMovePressed, bool rightMovePressed,
            bool upMovePressed, bool downMovePressed, Vector3? targetPosition, out ICameraMoveState nextCameraMoveState)
        {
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

            Vector3 oldPosition = _context.Controller.transform.position;
            Vector3 targetDirection = _targetPosition - oldPosition;
            // Each frame covers about speed × deltaTime units along the direction to the target.
            // Near the target a step can pass it, and the next frame heads back.
            Vector3 newPosition = oldPosition + targetDirection.normalized * _cameraSpeed;

            Vector3 position = Vector3.Lerp(oldPosition, newPosition, Time.deltaTime);
            if (_context.CameraPositionBlock.PositionCheck(position - oldPosition))
            {
                _context.Controller.transform.position = position;
            }

            // Checked after the move, including when the position block rejected it, so a camera
            // that is blocked short of the target stays in this state.
            if (TargetReached(_targetPosition))
            {
                nextCameraMoveState = new IdleCameraMoveState(_context);
                return;
            }

            nextCameraMoveState = null;
        }

        private bool TargetReached(Vector3 targetPosition)
        {
            return Vector3.Distance(_context.Controller.transform.position, targetPosition) < TargetReachDistance;
        }

        public void Dispose()
        {
        }
    }
}
