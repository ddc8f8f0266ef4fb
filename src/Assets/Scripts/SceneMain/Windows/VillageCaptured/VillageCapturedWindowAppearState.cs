/*
 * First phase: fades the whole overlay in and grows the start image and the title from zero to the
 * configured size.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain.Windows.VillageCaptured
{
	public class VillageCapturedWindowAppearState : BaseVillageCapturedWindowState
	{
		private readonly float _imageSize;
		private readonly CanvasGroup _generalCanvasGroup;
		private readonly Image _startImage;
		private readonly Image _title;

		public VillageCapturedWindowAppearState(float appearTime, float imageSize, CanvasGroup generalCanvasGroup, Image startImage, Image title, Action onStateEndAction) : base(appearTime, onStateEndAction)
		{
			_imageSize = imageSize;
			_generalCanvasGroup = generalCanvasGroup;
			_startImage = startImage;
			_title = title;
		}

		/// <summary>
		/// Alpha eases in with SmoothStep while scale grows linearly; at completion 0.5, alpha is
		/// 0.5 and the scale is half of imageSize.
		/// </summary>
		protected override void UpdateView(float stateCompletion)
		{
			_generalCanvasGroup.alpha = Mathf.SmoothStep(0f, 1f, stateCompletion);
			Vector3 startLocalScale = Vector3.Lerp(Vector3.zero, Vector3.one * _imageSize, stateCompletion);
			_startImage.transform.localScale = startLocalScale;
			_title.transform.localScale = startLocalScale;
		}
	}
}
