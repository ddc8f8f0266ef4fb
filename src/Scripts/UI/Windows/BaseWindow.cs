/*
 * Base for singleton pop-up windows. Each subclass exposes its last awakened instance through
 * Instance, and the window closes through its close button, its background button or the Escape
 * key. Awake wires the buttons and hides the window; ShowWindow and HideWindow toggle the
 * GameObject and attach or detach the Escape handler.
 */
using System;
using Utils;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain.Windows
{
    public abstract class BaseWindow<T> : MonoBehaviour where T : class
    {
        public static T Instance { get; private set; }

        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Button _backgroundButton;

        protected virtual void Awake()
        {
            // "as T" yields null when the object is not a T, so T has to be the subclass itself.
            // The last window to wake replaces any earlier instance.
            Instance = this as T;
            _closeButton.onClick.AddListener(HideWindow); 
            _backgroundButton.onClick.AddListener(HideWindow);
            // Windows start hidden. InputController may not exist yet at this point, so HideWindow
            // checks it for null before unsubscribing.
            HideWindow();
        }

        public void ShowWindow()
        {
            gameObject.SetActive(true);
            // Each call adds one subscription and each HideWindow removes one. Showing twice and
            // then hiding once leaves one Escape handler attached.
            InputController.Instance.OnEscapePressed += OnEscapePressed;
        }

        private void OnEscapePressed(object sender, EventArgs e)
        {
            HideWindow();
        }

        public void HideWindow()
        {
            gameObject.SetActive(false);
            if (InputController.Instance != null)
            {
                InputController.Instance.OnEscapePressed -= OnEscapePressed;
            }
        }
    }
}
