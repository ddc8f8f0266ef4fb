/*
 * Hides a CanvasGroup at Start by zeroing its alpha, waits TimeFromStartSec, then fades it back to
 * full opacity over about LerpTimeSec of game time.
 */
using System.Collections;
using UnityEngine;

namespace Utils.UtilComponents
{
	public class FadeInFromStartComponent : MonoBehaviour
	{
		public CanvasGroup CanvasGroup;

		public float TimeFromStartSec;

      //  Per Game Seconds; is the amount of game time it takes to fade in.
		public float LerpTimeSec;

      public void Start ()
      {
         // Zeroed before the wait so the group stays invisible during the delay and the fade rises
         // from 0.
         CanvasGroup.alpha = 0;
         StartCoroutine("WaitToFade");
      }

      public IEnumerator WaitToFade ()
      {
         yield return new WaitForSeconds(TimeFromStartSec);
         StartCoroutine("FadeIn");
      }

      public IEnumerator FadeIn ()
      {
         var _timeStartedLerping = Time.time;
         var lerpTime = (Time.time - _timeStartedLerping) / LerpTimeSec;

         while (true)
         {
            lerpTime = (Time.time - _timeStartedLerping) / LerpTimeSec;
            var lerpedColour = Mathf.Lerp(CanvasGroup.alpha, 1, lerpTime);
            CanvasGroup.alpha = lerpedColour;

            // Ends after the step where lerpTime reaches 1, at which point the clamped lerp has
            // written alpha 1.
            if (lerpTime >= 1)
            {
               break;
            }

            yield return new WaitForFixedUpdate();
         }
      }
   }
}
