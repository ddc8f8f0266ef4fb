/*
 * Tints a UI Image: Start keeps its authored colour and applies StartColor, then after
 * TimeFromStartSec it eases back to the kept colour and can disable the Image when done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Utils.UtilComponents
{
	public class ImageColorLerpComponent : MonoBehaviour
	{
		private Color _aimColour;
		public float TimeFromStartSec;
		public float LerpTimeSec;
		public Color StartColor;
		public Image Image;

      public bool HideImageOnFinish;

		public void Start()
		{
			_aimColour = Image.color;
			Image.color = StartColor;
			StartCoroutine("WaitToFade");
		}

		public IEnumerator WaitToFade()
		{
			yield return new WaitForSeconds(TimeFromStartSec);
			StartCoroutine("FadeIn");
		}

      public IEnumerator FadeIn()
      {
         var _timeStartedLerping = Time.time;
         var lerpTime = (Time.time - _timeStartedLerping) / LerpTimeSec;

         // Each step lerps from the current colour; once lerpTime reaches 1 the clamped Lerp
         // returns exactly the target and the loop ends.
         while (Image.color != _aimColour)
         {
            lerpTime = (Time.time - _timeStartedLerping) / LerpTimeSec;
            var lerpedColour = Color.Lerp(Image.color, _aimColour, lerpTime);
            Image.color = lerpedColour;
            yield return new WaitForFixedUpdate();
         }

         if (HideImageOnFinish)
         {
            // Disables only the Image component and leaves the GameObject active.
            Image.enabled = false;
         }
      }
   }
}
