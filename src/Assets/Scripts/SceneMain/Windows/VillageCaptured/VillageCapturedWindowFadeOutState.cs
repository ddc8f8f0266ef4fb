/*
 * Last phase: the constructor switches to the end group at full alpha. The whole overlay then
 * eases from opaque to transparent before the end callback runs.
 */
using System;
using UnityEngine;

namespace SceneMain.Windows.VillageCaptured
{
	public class VillageCapturedWindowFadeOutState : BaseVillageCapturedWindowState
	{
		private readonly CanvasGroup _generalCanvasGroup;

		public VillageCapturedWindowFadeOutState(float fadeOutTime, CanvasGroup generalCanvasGroup, CanvasGroup startCanvasGroup, CanvasGroup endCanvasGroup, Action onStateEndAction) : base(fadeOutTime, onStateEndAction)
		{
			_generalCanvasGroup = generalCanvasGroup;
			startCanvasGroup.alpha = 0f;
			endCanvasGroup.alpha = 1f;
		}

		protected override void UpdateView(float stateCompletion)
		{
			_generalCanvasGroup.alpha = Mathf.SmoothStep(1f, 0f, stateCompletion);
		}
	}
}
