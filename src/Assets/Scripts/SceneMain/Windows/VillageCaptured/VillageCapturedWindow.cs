/*
 * Plays the village-captured overlay as a chain of three timed states: Appear, then Transition,
 * then FadeOut, then close. Show tints the images with the village's element color, resets the
 * canvas groups, plays a sound, splits the given time between the phases and starts Appear. Update
 * drives the current state each frame, and each state's end callback installs the next one. While
 * the overlay is open it holds a full input blocker, and Space skips straight to closing.
 */
using System;
using Core;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using TMPro;
using Bravator.Core.GameData;
using Bravator.Core.Domain;
using Bravator.Core.LocalizationData;

namespace SceneMain.Windows.VillageCaptured
{
	public class VillageCapturedWindow : MonoBehaviour
	{
		/// <summary>
		/// Added to the element color for the ground image, shifting it half a step toward green
		/// without changing alpha.
		/// </summary>
		private static readonly Color _groundAdditiveColor = new Color(0f, 0.5f, 0f, 0f);
		
		[SerializeField]
		private GameObject _container;
		
		[SerializeField]
		private Image _startImage;

		[SerializeField]
		private Image _endImage;

		[SerializeField]
		private Image _endColoredSkyImage;
		
		[SerializeField]
		private Image _endColoredGroundImage;

		[SerializeField]
		private Image _title;

		[SerializeField]
		private TextMeshProUGUI _titleText;

		[SerializeField]
		private CanvasGroup _generalCanvasGroup;

		[SerializeField]
		private CanvasGroup _startCanvasGroup;

		[SerializeField]
		private CanvasGroup _endCanvasGroup;

		[SerializeField]
		private float _imageSize;

		private float _appearTime;
		private float _transitionTime;
		private float _fadeOutTime;

		/// <summary>
		/// Null while nothing is playing, which makes Update do nothing.
		/// </summary>
		private IVillageCapturedWindowState _currentState;

		private void Awake()
		{
			_container.SetActive(false);
		}

		private void Update()
		{
			_currentState?.Update(Time.deltaTime);
		}

		public void Show(float imageTime, Village village)
		{
			GlobalSelectObserver.ClearSelection();
			
			GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
			// Unsubscribed in CloseInner and again in OnDestroy.
			InputController.Instance.OnSpacePressed += SkipAnimation;
			
			var elementColor = ElementHelper.GetColor(village.Element, GameDataManager.Instance);
			_title.color = elementColor;
			
			_endColoredSkyImage.color = elementColor;
			_endColoredGroundImage.color = elementColor + _groundAdditiveColor;
			
			// Starts fully transparent with only the start group visible; Appear then fades the
			// general group in.
			_generalCanvasGroup.alpha = 0f;
			_startCanvasGroup.alpha = 1f;
			_endCanvasGroup.alpha = 0f;

			_titleText.text = LocalizationDataManager.Translate("VillageCaptured");

			MainController.Instance.AudioController.PlayVaultOpen();
			
			_container.SetActive(true);

			// Appear and Transition each take a quarter of the time and FadeOut takes half: 4 s
			// gives 1 s, 1 s and 2 s.
			_appearTime = imageTime / 4f;
			_transitionTime = imageTime / 4f;
			_fadeOutTime = imageTime / 2f;

			SetState(VillageCapturedState.Appear);
		}

		private void SetState(VillageCapturedState state)
		{
			// A new state object is built on every call, and its constructor may set starting
			// alphas and scales. Because this runs from inside the previous state's Update, the
			// new state's first Update comes on the next frame.
			_currentState = state switch
			{
				VillageCapturedState.Appear => new VillageCapturedWindowAppearState(_appearTime,
																					 _imageSize,
																					 _generalCanvasGroup,
																					 _startImage,
																					 _title,
																					 () => SetState(VillageCapturedState.Transition)),

				VillageCapturedState.Transition => new VillageCapturedWindowTransitionState(_transitionTime,
																							_generalCanvasGroup,
																							_startCanvasGroup,
																							_endCanvasGroup,
																							_imageSize,
																							_startImage,
																							_endImage,
																							_title,
																							() => SetState(VillageCapturedState.FadeOut)),

				VillageCapturedState.FadeOut => new VillageCapturedWindowFadeOutState(_fadeOutTime,
																					  _generalCanvasGroup,
																					  _startCanvasGroup,
																					  _endCanvasGroup,
																					  CloseInner),

				_ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
			};
		}

		/// <summary>
		/// Space ends the animation immediately, skipping any remaining phases.
		/// </summary>
		private void SkipAnimation(object sender, EventArgs e)
		{
			CloseInner();
		}

		/// <summary>
		/// Dropping the state stops further per-frame updates. The blocker and the Space handler
		/// that Show acquired are then released.
		/// </summary>
		private void CloseInner()
		{
			_currentState = null;

			_container.SetActive(false);
			
			GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
			InputController.Instance.OnSpacePressed -= SkipAnimation;
		}
		
		private void OnDestroy()
		{
			InputController.Instance.OnSpacePressed -= SkipAnimation;
		}
	}
}
