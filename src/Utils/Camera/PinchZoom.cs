/*
 * Two-finger pinch zoom for the Camera on the same object. The change in distance between the
 * fingers since the last frame scales the orthographic size, which is clamped to 1.5–5.5. With any
 * other touch count, the size is left alone.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Utils.Camera
{
    public class PinchZoom : MonoBehaviour
    {
        private const float MinOrthographicSize = 1.5f;
        private const float MaxOrthographicSize = 5.5f;

        // the orthographic zoom speed
        private float _orthoZoomSpeed = 0.005f;

        [UsedImplicitly]
        public void Update()
        {
            if(Input.touchCount== 2){
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);
                
                // Subtracting deltaPosition recovers each finger's position in the previous frame.
                Vector2 v1 = touchZero.position - touchZero.deltaPosition;
                Vector2 v2 = touchOne.position - touchOne.deltaPosition;
                float prevMagnitude = (v1 - v2).magnitude;
                float currentMagnitude = (touchZero.position - touchOne.position).magnitude;
                // Positive when the fingers move closer, which increases the size and zooms out.
                // For example, a distance of 300 → 200 px adds 100 × 0.005 = 0.5.
                float difference = prevMagnitude - currentMagnitude;

                // Looked up on every pinch frame; the object must have a Camera.
                var unityCamera = GetComponent<UnityEngine.Camera>();

                var size = unityCamera.orthographicSize + (difference * _orthoZoomSpeed);
                // Clamping keeps fast pinches from going past either limit.
                if (size < MinOrthographicSize)
                {
                    size = MinOrthographicSize;
                }
                if (size > MaxOrthographicSize)
                {
                    size = MaxOrthographicSize;
                }

                unityCamera.orthographicSize = size;
            }
        }
    }
}
