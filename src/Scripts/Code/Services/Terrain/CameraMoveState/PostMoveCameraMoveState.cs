/*
 * Lets the camera glide on after keys are released, slowing linearly from the speed it was handed
 * to zero over the configured down time, then switching to IdleCameraMoveState. Three inputs
 * interrupt the glide, checked in this order: drag input, any direction key (which carries the
 * current speed into KeyCameraMoveState), and a pending target.
 */
using Bravator.Core.GameData;
using UnityEngine;

namespace Utils.Camera.CameraMoveStates
{
    public class PostMoveCameraMoveState : ICameraMoveState
    {
        private static readonly float _cameraStartSpeed = GameDataManager.Instance.Settings.CameraStartSpeed;
        /// <summary>
        /// Read once from settings, when the class is first used.
        /// </summary>
        private static readonly float _cameraDownSpeedTime = GameDataManager.Instance.Settings.CameraDownSpeedTime;
        private readonly CameraMoveStateContext _context;
        private readonly float _initialMovementSpeed;
        private float _cameraCurrentSpeed;
        private float _cameraCurrentDownSpeedTime;
        private Vector3 _lastMovementVector;

        public PostMoveCameraMoveState(CameraMoveStateContext context, Vector3 lastMovementVector) : this(context,
            lastMovementVector, _cameraStartSpeed)
        {
        }

        public PostMoveCameraMoveState(CameraMoveStateContext context, Vector3 lastMovementVector,
            float initialMovementSpeed)
        {
            _context = context;
            _lastMovementVector = lastMovementVector;
            _initialMovementSpeed = initialMovementSpeed;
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
                nextCameraMoveState = new KeyCameraMoveState(_context, _cameraCurrentSpeed);
                return;
            }

            if (targetPosition.HasValue)
            {
                nextCameraMoveState = new TargetCameraMoveState(_context, targetPosition.Value);
                return;
            }

            UpdateSpeed();
            MoveCamera();

            // On the frame the down time is reached, speed has just become zero, so that last move
            // is a no-op before the switch to idle.
            if (_cameraCurrentDownSpeedTime >= _cameraDownSpeedTime)
            {
                nextCameraMoveState = new IdleCameraMoveState(_context);
                return;
            }

            nextCameraMoveState = null;
        }

        private void MoveCamera()
        {
            Vector3 oldPosition = _context.Controller.transform.position;
            // A zero last movement vector normalizes to zero, so the glide then moves nothing and
            // just waits out the down time.
            Vector3 newPosition = oldPosition + _lastMovementVector.normalized * _cameraCurrentSpeed;

            var position = Vector3.Lerp(oldPosition, newPosition, Time.deltaTime);
            if (_context.CameraPositionBlock.PositionCheck(position - oldPosition))
            {
                _context.Controller.transform.position = position;
            }
        }

        private void UpdateSpeed()
        {
            if (_cameraCurrentDownSpeedTime < _cameraDownSpeedTime)
            {
                _cameraCurrentDownSpeedTime += Time.deltaTime;
            }

            // Example: starting from 10 with a down time of 0.5 s, the speed is 5 after 0.25 s.
            _cameraCurrentSpeed = Mathf.Lerp(_initialMovementSpeed, 0,
                _cameraCurrentDownSpeedTime / _cameraDownSpeedTime);
        }

        public void Dispose()
        {
        }
    }
}
