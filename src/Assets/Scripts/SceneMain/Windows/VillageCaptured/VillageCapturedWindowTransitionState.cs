/*
 * Middle phase: the constructor makes the overlay fully opaque and fixes the images and the title
 * at full size. The start group then cross-fades into the end group.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain.Windows.VillageCaptured
{
	public class VillageCapturedWindowTransitionState : BaseVillageCapturedWindowState
	{
		private readonly CanvasGroup _startCanvasGroup;
		private readonly CanvasGroup _endCanvasGroup;

		public VillageCapturedWindowTransitionState(float transitionTime, CanvasGroup generalCanvasGroup, CanvasGroup startCanvasGroup, CanvasGroup endCanvasGroup, float imageSize, Image startImage, Image endImage, Image title, Action onStateEndAction) : base(transitionTime, onStateEndAction)
		{
			_startCanvasGroup = startCanvasGroup;
			_endCanvasGroup = endCanvasGroup;

			generalCanvasGroup.alpha = 1f;

			var scale = Vector3.one * imageSize;
			startImage.transform.localScale = scale;
			endImage.transform.localScale = scale;
			title.transform.localScale = scale;
		}

		/// <summary>
		/// The two alphas always sum to 1, so the overlay never dims during the cross-fade; at
		/// completion 0.5 both are 0.5.
		/// </summary>
		protected override void UpdateView(float stateCompletion)
		{
			float lerpedValue = Mathf.SmoothStep(1f, 0f, stateCompletion);
			_startCanvasGroup.alpha = lerpedValue;
			_endCanvasGroup.alpha = 1f - lerpedValue;
		}
	}
}
