/*
 * Moves the camera while direction keys are held, ramping speed from the configured start speed
 * toward the max speed. Each Update either keeps this state by returning null or hands over to
 * another state. Drag input wins first. Once no key is held, a pending target leads to
 * TargetCameraMoveState; otherwise PostMoveCameraMoveState glides on in the last direction at the
 * current speed.
 */
using Bravator.Core.GameData;
using UnityEngine;

namespace Utils.Camera.CameraMoveStates
{
    public class KeyCameraMoveState : ICameraMoveState
    {
        /// <summary>
        /// These static values are read from settings once, when the class is first used;
        /// UpdateSpeed reads the settings anew each frame.
        /// </summary>
        private static readonly float _cameraStartSpeed = GameDataManager.Instance.Settings.CameraStartSpeed;
        private static readonly float _cameraUpSpeedTime = GameDataManager.Instance.Settings.CameraUpSpeedTime;
        private readonly CameraMoveStateContext _context;
        private float _cameraCurrentSpeed;
        private float _cameraCurrentUpSpeedTime;
        private Vector3 _lastMovementVector;

        public KeyCameraMoveState(CameraMoveStateContext context) : this(context, _cameraStartSpeed, _cameraUpSpeedTime)
        {
        }

        public KeyCameraMoveState(CameraMoveStateContext context, float cameraCurrentSpeed)
            : this(context, cameraCurrentSpeed, _cameraUpSpeedTime * cameraCurrentSpeed / _cameraStartSpeed)
        {
        }

        private KeyCameraMoveState(CameraMoveStateContext context, float cameraCurrentSpeed,
            float cameraCurrentUpSpeedTime)
        {
            _context = context;
            _cameraCurrentSpeed = cameraCurrentSpeed;
            _cameraCurrentUpSpeedTime = cameraCurrentUpSpeedTime;
        }

        public void Update(bool mouseDragButtonPressed, bool leftMovePressed, bool rightMovePressed,
            bool upMovePressed, bool downMovePressed, Vector3? targetPosition, out ICameraMoveState nextCameraMoveState)
        {
            if (DragCameraMoveState.CanStart(mouseDragButtonPressed))
            {
                nextCameraMoveState = new DragCameraMoveState(_context);
                return;
            }

            if (!leftMovePressed && !rightMovePressed && !upMovePressed && !downMovePressed)
            {
                if (targetPosition.HasValue)
                {
                    nextCameraMoveState = new TargetCameraMoveState(_context, targetPosition.Value);
                    return;
                }

                nextCameraMoveState = new PostMoveCameraMoveState(_context,
                    _lastMovementVector, _cameraCurrentSpeed);
                return;
            }

            // Rebuilt each frame from the held keys. Opposite keys cancel, and a zero vector
            // normalizes to zero, so left plus right alone leaves the camera still.
            _lastMovementVector = Vector3.zero;
            if (rightMovePressed)
            {
                _lastMovementVector += Vector3.right;
            }

            if (leftMovePressed)
            {
                _lastMovementVector += Vector3.left;
            }

            if (downMovePressed)
            {
                _lastMovementVector += Vector3.down;
            }

            if (upMovePressed)
            {
                _lastMovementVector += Vector3.up;
            }

            UpdateSpeed();

            Vector3 oldPosition = _context.Controller.transform.position;
            Vector3 newPosition = oldPosition + _lastMovementVector.normalized * _cameraCurrentSpeed;
            // Lerp by deltaTime moves about speed × deltaTime units per frame toward the computed
            // point.
            var position = Vector3.Lerp(oldPosition, newPosition, Time.deltaTime);
            // The step is applied only if the position block accepts the offset; a rejected step
            // leaves the camera where it was.
            if (_context.CameraPositionBlock.PositionCheck(position - oldPosition))
            {
                _context.Controller.transform.position = position;
            }

            nextCameraMoveState = null;
        }

        private void UpdateSpeed()
        {
            if (_cameraCurrentUpSpeedTime < GameDataManager.Instance.Settings.CameraUpSpeedTime)
            {
                _cameraCurrentUpSpeedTime += Time.deltaTime;
            }

            // Mathf.Lerp clamps its fraction to 1, so speed stops at max speed once ramp time
            // reaches the configured up time.
            _cameraCurrentSpeed = Mathf.Lerp(GameDataManager.Instance.Settings.CameraStartSpeed,
                GameDataManager.Instance.Settings.CameraMaxSpeed,
                _cameraCurrentUpSpeedTime / GameDataManager.Instance.Settings.CameraUpSpeedTime);
        }

        public void Dispose()
        {
        }
    }
}
