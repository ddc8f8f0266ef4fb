/*
 * Holds the camera controller and its position block so camera move states can share them; each
 * state passes it unchanged to the state it creates next.
 */
using UnityEngine;

namespace Utils.Camera.CameraMoveStates
{
    public class CameraMoveStateContext
    {
        public Camera2DController Controller { get; }
        public CameraPositionBlock CameraPositionBlock { get; }

        public CameraMoveStateContext(Camera2DController controller, CameraPositionBlock cameraPositionBlock)
        {
            Controller = controller;
            CameraPositionBlock = cameraPositionBlock;
        }
    }
}
