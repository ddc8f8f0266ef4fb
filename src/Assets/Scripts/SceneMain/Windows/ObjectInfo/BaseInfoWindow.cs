/*
 * Base for info windows: it shows or hides the element badge and tints the title image with the
 * element color. While enabled, it clears the global selection when Escape is pressed.
 */
using System;
using Bravator.Core.GameData.Models;
using SceneMain.Messengers;
using Utils;
using UnityEngine;
using UnityEngine.UI;
using Global;

namespace SceneMain.Windows.ObjectInfo
{
	public abstract class BaseInfoWindow : EntityPrefab
	{
		[SerializeField]
		private InfoElementComponent _infoElementComponent;

		[SerializeField]
		private Image _titleImage;

		protected void UpdateElementView(ElementInfo elementInfo)
		{
			// A null info or a default element code counts as no element: the badge is hidden and
			// the title image is reset to white.
			bool showElement = elementInfo != null && elementInfo.Code != default;
			Color color = Color.white;
			if (showElement)
			{
				color = elementInfo.Color;
				_infoElementComponent.UpdateElementIcons(elementInfo);
			}
			_titleImage.color = color;
			_infoElementComponent.gameObject.SetActive(showElement);
		}
		
		/// <summary>
		/// Subscribing here and unsubscribing in OnDisable means only an enabled window reacts to
		/// Escape. The null check skips subscribing when no input controller instance is set.
		/// </summary>
		private void OnEnable()
		{
			if (InputController.Instance != null)
			{
				InputController.Instance.OnEscapePressed += OnEscapePressed;
			}
		}
		
		private void OnDisable()
		{
			if (InputController.Instance != null)
			{
				InputController.Instance.OnEscapePressed -= OnEscapePressed;
			}
		}
		
		private void OnEscapePressed(object sender, EventArgs e)
		{
			GlobalSelectObserver.ClearSelection();
		}
	}
}
