/*
 * Coroutine helpers that animate a camera's position or orthographic size over time; callers must
 * run the returned enumerators, for example with StartCoroutine. Move interpolates position
 * linearly and keeps the camera's current z. MoveBySpeed turns a speed into a duration for Move.
 * Zoom eases the size with SmoothStep. Each animation ends by setting the exact target value.
 */
using System.Collections;
using UnityEngine;

namespace Utils.Camera
{
    public static class CameraExtensions
    {
        private static IEnumerator Move(this UnityEngine.Camera camera, Vector3 from, Vector3 to, float time)
        {
            // Both ends take the camera's current z, so only x and y are animated.
            from.z = camera.transform.position.z;
            to.z = camera.transform.position.z;
            // A zero or negative time jumps straight to the target.
            if (time > 0)
            {
                var currentTime = 0f;
                while (currentTime < time)
                {
                    camera.transform.position = Vector3.Lerp(from, to, currentTime / time);
                    var deltaTime= Time.deltaTime;
                    currentTime += deltaTime;
                    // Waits about one frame, using the last frame's delta both as the wait and as
                    // the time credited.
                    yield return new WaitForSeconds(deltaTime);
                }
                // The loop stops at a fraction below 1, so the camera is snapped exactly onto the
                // target.
                camera.transform.position = to;
            }
            else
            {
                camera.transform.position = to;
            }
            yield return null;
        }

        public static IEnumerator MoveByTime(this UnityEngine.Camera camera, Vector3 to, float time)
        {
            return Move(camera, camera.transform.position, to, time);
        }

        public static IEnumerator MoveBySpeed(this UnityEngine.Camera camera, Vector3 to, float speed)
        {
            to.z = camera.transform.position.z;
            var oldPosition = camera.transform.position;
            var distance = Vector3.Distance(oldPosition, to);
            // Duration is distance divided by speed; for example, 10 units at speed 5 takes 2
            // seconds. Speed must be positive to give a finite duration.
            var time = distance / speed;
            return Move(camera, camera.transform.position, to, time);
        }

        public static IEnumerator Zoom(this UnityEngine.Camera camera, float from, float to, float time)
        {
            var currentTime = 0f;
            while (currentTime < time)
            {
                // SmoothStep eases in and out between from and to; a time of zero or less skips
                // the loop and sets the size directly.
                camera.orthographicSize = Mathf.SmoothStep(from, to, currentTime / time);
                yield return new WaitForSeconds(Time.deltaTime);
                // Here time is credited after the wait, the reverse of the order used in Move.
                currentTime += Time.deltaTime;
            }

            camera.orthographicSize = to;
            yield return null;
        }

        public static IEnumerator Zoom(this UnityEngine.Camera camera, float to, float time)
        {
            return Zoom(camera, camera.orthographicSize, to, time);
        }
    }
}
