/*
 * Fades a CanvasGroup's alpha up to 1 from Start onward, over about LerpTimeSec of game time.
 */
using System.Collections;
using UnityEngine;

namespace Utils.UtilComponents
{
    public class FadeInComponent : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;

        //  Per Game Seconds; is the amount of game time it takes to fade in.
        public float LerpTimeSec;

        public void Start()
        {
            StartCoroutine("FadeIn");
        }

        public IEnumerator FadeIn()
        {
            var timeStartedLerping = Time.time;
            var lerpTime = (Time.time - timeStartedLerping) / LerpTimeSec;

            while (true)
            {
                lerpTime = (Time.time - timeStartedLerping) / LerpTimeSec;
                // Lerps from the current alpha, so each step closes the fraction lerpTime of what
                // remains; with LerpTimeSec 0.5, a step at 0.25 s closes half the gap. Mathf.Lerp
                // clamps, giving exactly 1 when lerpTime reaches 1.
                var lerpedColour = Mathf.Lerp(CanvasGroup.alpha, 1, lerpTime);
                CanvasGroup.alpha = lerpedColour;

                // Checked after the assignment so the final alpha of 1 is written before the loop
                // ends.
                if (lerpTime >= 1)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }
        }
    }
}
