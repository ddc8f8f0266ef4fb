/*
 * Toggles a full-screen map view. Showing it hides the main canvas and camera, shows the level
 * selector, listens for Escape and tells the player bar. Hiding reverses each of these steps. In
 * the Main scene, showing also clears the selection and adds a full blocker keyed by this object's
 * instance ID. Instance is set by the first MapViewer to wake.
 */
using System;
using SceneMain;
using SceneMain.Messengers;
using SceneMain.Windows;
using UnityEngine;
using Utils;
using InputController = Utils.InputController;

namespace SelectMenu
{
    public class MapViewer : MonoBehaviour
    {
        [SerializeField] private Canvas _mainCanvas;
        [SerializeField] private LevelSelector _selector;
        [SerializeField] private PlayerBarController _playerBarController;
        [SerializeField] private Camera _mainCamera;

        private bool _isActive;

        public static MapViewer Instance { get; private set; }
        
        private void Awake()
        {
            // A later instance never replaces the first one.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ChangeState()
        {
            if (_isActive)
            {
                HideInner();
            }
            else
            {
                Show();
            }
        }

        public void Hide()
        {
            if (!_isActive)
            {
                return;
            }

            // Hide does nothing while the map is hidden, so an Escape press cannot hide it twice.
            HideInner();
        }

        private void Show()
        {
            _isActive = true;
            
            ShowCardsWindow.Instance.HideWindow();
            
            // The blocker is added only in the Main scene, but HideInner removes it by the same ID
            // in every scene.
            if (SceneStateController.CurrentScene == Enums.SceneState.Main)
            {
                GlobalSelectObserver.ClearSelection();
                GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
            }

            CursorController.Instance?.TryChangeState(CursorState.Default);

            UpdateView();

            // Show runs only while the map is inactive, and HideInner unsubscribes, so at most one
            // handler is attached at a time.
            InputController.Instance.OnEscapePressed += OnEscapePressed;
            
            _playerBarController.OnShowMap();
        }

        private void HideInner()
        {
            _isActive = false;

            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());

            UpdateView();

            InputController.Instance.OnEscapePressed -= OnEscapePressed;
            
            _playerBarController.OnHideMap();
        }

        private void UpdateView()
        {
            // The selector also stays visible while the map is hidden if the current scene is
            // SelectLevel.
            _selector.gameObject.SetActive(_isActive || SceneStateController.CurrentScene == Enums.SceneState.SelectLevel);
            _mainCanvas.gameObject.SetActive(!_isActive);
            _mainCamera.gameObject.SetActive(!_isActive);
        }

        private void OnEscapePressed(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
