/*
 * Keyboard and mouse control for a camera held in a container. Each frame the scroll wheel, or
 * right mouse plus up/down keys, changes the camera's orthographic size. Arrow or WASD keys slide
 * the container across the ground plane relative to where the camera faces. Holding the right
 * mouse button turns the up/down keys from moving into zooming.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Utils.Camera
{
    public class CameraContainerController : MonoBehaviour
    {
        /// <summary>
        /// Distance moved for each frame a key is held; no frame time is applied.
        /// </summary>
        public float Speed = 1;
        /// <summary>
        /// Orthographic size change for each frame of zoom input; no lower or upper bound is
        /// checked here.
        /// </summary>
        public float ZoomSpeed = 0.02f;

        private Transform _cameraTransform;

        public UnityEngine.Camera Camera = default;
        public Transform CameraContainer = default;

        [UsedImplicitly]
        public void Start()
        {
            // Cached in Start, which Unity runs before the first Update.
            _cameraTransform = Camera.transform;
        }
        
        [UsedImplicitly]
        public void Update()
        {
            // for zoom
            if (Input.GetAxis("Mouse ScrollWheel") > 0f || ((Input.GetMouseButton(1) && (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)))))
                Camera.orthographicSize -= ZoomSpeed; // zoom in

            if (Input.GetAxis("Mouse ScrollWheel") < 0f || ((Input.GetMouseButton(1) && (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)))))
                Camera.orthographicSize += ZoomSpeed; // zoom out

            // Get the camera's forward vector, but only into the X-Z plane
            var forward = _cameraTransform.TransformDirection(Vector3.forward);
            // Flattening and renormalising keeps ground speed the same however the camera tilts.
            // For example, forward (0, -0.7, 0.7) becomes (0, 0, 1). A camera looking straight
            // down flattens to zero, so the forward and side moves do nothing.
            var projectedForward = new Vector3(forward.x, 0, forward.z).normalized;

            // Move around with WSAD
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                // (z, 0, -x) is forward turned a quarter turn clockwise seen from above, which is
                // the camera's right; forward (0, 0, 1) gives (1, 0, 0). Translate works in the
                // container's local space by default, so these directions match world axes only
                // when the container is unrotated.
                CameraContainer.Translate(new Vector3(projectedForward.z, 0, -projectedForward.x).normalized * Speed);
            }

            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                CameraContainer.Translate(new Vector3(-projectedForward.z, 0, projectedForward.x).normalized * Speed);
            }

            // While the right mouse button is held, up/down keys zoom instead, so these moves are
            // skipped.
            if (!Input.GetMouseButton(1))
            {
                if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
                {
                    CameraContainer.Translate(new Vector3(-projectedForward.x, 0, -projectedForward.z).normalized * Speed);
                }
            }

            if (!Input.GetMouseButton(1))
            {
                if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
                {
                    CameraContainer.Translate(new Vector3(projectedForward.x, 0, projectedForward.z).normalized * Speed);
                }
            }
        }
    }
}
