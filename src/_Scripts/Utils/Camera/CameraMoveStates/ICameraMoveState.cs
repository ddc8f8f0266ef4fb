/*
 * One state of the camera's movement. Each Update reads the drag and direction inputs and an
 * optional target position, then hands back through the out parameter the state to use next, which
 * may be itself.
 */
using System;
using UnityEngine;

namespace Utils.Camera.CameraMoveStates
{
    public interface ICameraMoveState : IDisposable
    {
        void Update(bool mouseDragButtonPressed, bool leftMovePressed, bool rightMovePressed, bool upMovePressed, bool downMovePressed, Vector3? targetPosition, out ICameraMoveState nextCameraMoveState);
    }
}
