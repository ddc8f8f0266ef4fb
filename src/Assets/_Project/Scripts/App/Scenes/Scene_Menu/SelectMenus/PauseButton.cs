/*
 * A pause button that shows either a full-pause or a slow-pause icon, with a shine material while
 * the game is paused or stopped. Awake draws the first view; later refreshes come from outside
 * through the public UpdateView. A click toggles pause through InputController, and only in the
 * Main scene.
 */
using Audio;
using Managers;
using SceneMain;
using ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SelectMenu
{
    public class PauseButton : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private Image _image;
        [SerializeField] private Sprite _fullPauseIcon;
        [SerializeField] private Sprite _slowPauseIcon;
        [SerializeField] private Material _shineMaterial;

        private PauseType _currentPauseType;
        private bool _effectEnabled;

        public static PauseButton Instance { get; private set; }

        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }

            UpdateView();

            _button.onClick.AddListener(OnClick);
        }

        public void UpdateView()
        {
            // Stop gives full pause with shine, and UiPause gives slow pause with shine. Pause
            // follows the FullStopGameOnPlayerPause option with shine, and any other state follows
            // that option without shine.
            var pauseType = PauseType.SlowPause;
            var shineEffect = false;

            switch (TimeController.CurrentGameTimeState)
            {
                case Enums.GameTimeState.Stop:
                    pauseType = PauseType.FullPause;
                    shineEffect = true;
                    break;
                case Enums.GameTimeState.UiPause:
                    pauseType = PauseType.SlowPause;
                    shineEffect = true;
                    break;
                case Enums.GameTimeState.Pause:
                    pauseType = Utils.PlayerOptionsManager.Instance.FullStopGameOnPlayerPause
                        ? PauseType.FullPause
                        : PauseType.SlowPause;
                    shineEffect = true;
                    break;
                default:
                    pauseType = Utils.PlayerOptionsManager.Instance.FullStopGameOnPlayerPause
                        ? PauseType.FullPause
                        : PauseType.SlowPause;
                    break;
            }

            // The sprite and material are assigned only on a change. Because the fields start as
            // SlowPause and false, a first call that gives slow pause without shine keeps the
            // inspector's sprite and material.
            if (_currentPauseType != pauseType)
            {
                _image.sprite = pauseType == PauseType.FullPause ? _fullPauseIcon : _slowPauseIcon;
                _currentPauseType = pauseType;
            }
            
            if (_effectEnabled != shineEffect)
            {
                // A null material puts the Image back on its default UI material.
                _image.material = shineEffect ? _shineMaterial : null;
                _effectEnabled = shineEffect;
            }
        }
        
        private void OnClick()
        {
            // Clicks outside the Main scene are ignored.
            if (SceneStateController.CurrentScene != Enums.SceneState.Main)
            {
                return;
            }
            
            InputController.PlayPauseGame();
        }
        
        private enum PauseType
        {
            SlowPause,
            FullPause
        }
    }
}
