/*
 * Camera component that, each frame, runs a zoom block and then a position block, both created in
 * Awake, unless its position is locked. Other code pans the camera by handing a target to the
 * position block. It can also ask where world points fall relative to the screen.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Utils.Camera
{
    [RequireComponent(typeof(UnityEngine.Camera))]
    public class Camera2DController : MonoBehaviour
    {
        /// <summary>
        /// Filled in Awake from the required Camera component and null before Awake runs.
        /// </summary>
        public UnityEngine.Camera Camera { get; private set; }

        private CameraPositionBlock _cameraPositionBlock;
        private CameraZoomBlock _cameraZoomBlock;

        /// <summary>
        /// While true, Update skips both the zoom and the position blocks, so zoom also freezes,
        /// not only position.
        /// </summary>
        public bool IsPositionLocked { get; private set; }

        [UsedImplicitly]
        public void UnlockPosition()
        {
            IsPositionLocked = false;
        }
        
        [UsedImplicitly]
        public void LockPosition()
        {
            IsPositionLocked = true;
        }

        [UsedImplicitly]
        public void Awake()
        {
            Camera = GetComponent<UnityEngine.Camera>();
            // The blocks exist only after Awake, so calling Update or MoveCameraTowardsTarget
            // earlier would hit null blocks.
            _cameraPositionBlock = new CameraPositionBlock(this);
            _cameraZoomBlock = new CameraZoomBlock(this);
        }

        [UsedImplicitly]
        public void Update()
        {
            if (IsPositionLocked)
            {
                return;
            }

            // Zoom is applied before position in each frame.
            _cameraZoomBlock.Update();
            _cameraPositionBlock.Update();
        }

        public Vector3 GetWorldToScreenPoint(Vector3 position)
        {
            // Converts the given point from screen space to world space and sets z to 0, placing
            // the result on the 2D plane.
            var worldPosition = Camera.ScreenToWorldPoint(position);
            return new Vector3(worldPosition.x, worldPosition.y, 0);
        }

        public bool IsPositionOutOfScreen(Vector3 position)
        {
            var positionOnScreen = (Vector2)Camera.WorldToScreenPoint(position);

            // True when the point projects left of, right of, above or below the screen rectangle;
            // a point exactly on an edge counts as on screen.
            return positionOnScreen.x > Screen.width || positionOnScreen.x < 0 || positionOnScreen.y > Screen.height ||
                   positionOnScreen.y < 0;
        }

        public float GetVerticalPositionRatio(Vector3 position)
        {
            var positionOnScreenY = Camera.WorldToScreenPoint(position).y;
            // For example, a point projected to y = 540 on a 1080-pixel-high screen gives 0.5;
            // points below or above the screen give values under 0 or over 1.
            return positionOnScreenY / Screen.height;
        }

        public void MoveCameraTowardsTarget(Vector2 targetPosition)
        {
            _cameraPositionBlock.SetTarget(targetPosition);
        }
    }
}
