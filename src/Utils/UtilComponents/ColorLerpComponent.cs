/*
 * Tints a sprite: Start remembers the sprite's authored colour, swaps in StartColor, then after
 * TimeFromStartSec eases back to the remembered colour.
 */
using System.Collections;
using UnityEngine;

namespace Utils.UtilComponents
{
    public class ColorLerpComponent : MonoBehaviour
    {
        private Color _aimColour;
        public float TimeFromStartSec;
        public float LerpTimeSec;
        public Color StartColor;
        public SpriteRenderer Sprite;

        public void Start()
        {
            _aimColour = Sprite.color;
            Sprite.color = StartColor;
            StartCoroutine("WaitToFade");
        }

        public IEnumerator WaitToFade()
        {
            yield return new WaitForSeconds(TimeFromStartSec);
            StartCoroutine("FadeIn");
        }

        public IEnumerator FadeIn()
        {
            var timeStartedLerping = Time.time;
            var lerpTime = (Time.time - timeStartedLerping) / LerpTimeSec;

            // The loop runs for as long as the coroutine lives and reapplies the colour on every
            // physics step.
            while (true)
            {
                lerpTime = (Time.time - timeStartedLerping) / LerpTimeSec;
                // Lerps from the current colour, not the start one, with t growing from 0, so with
                // LerpTimeSec 2 each step after 1 s closes half of the remaining gap. Color.Lerp
                // clamps t, so once LerpTimeSec has passed the colour equals the target.
                var lerpedColour = Color.Lerp(Sprite.color, _aimColour, lerpTime);
                Sprite.color = lerpedColour;
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
