/*
 * Shows and cycles the player's game speed. UpdateView, called from elsewhere, maps the time
 * controller's player state to one of three sprites. It also turns a shine material on while game
 * time is running, changing the image and material only when they differ from cached values.
 * Clicking works only in the main scene and steps the speed from X1 to X2 to X3 and back to X1; a
 * paused player state resumes at X1.
 */
using SceneMain;
using UnityEngine;
using UnityEngine.UI;

namespace SelectMenu
{
    public class TimeButton : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to wake. Later instances still handle clicks but do not
        /// replace it.
        /// </summary>
        public static TimeButton Instance { get; private set; }

        private enum SpeedType
        {
            X1,
            X2,
            X3,
        }
        
        [SerializeField]
        private Material _shineMaterial;

        [SerializeField]
        private Button _button;

        public Image Image;

        public Sprite SpeedX1;

        public Sprite SpeedX2;

        public Sprite SpeedX3;

        /// <summary>
        /// Cached so the sprite is reassigned only when the speed changes. It starts at X1, so a
        /// first UpdateView in the X1 state sets no sprite and the image keeps whatever it was
        /// given in the scene.
        /// </summary>
        private SpeedType _currentSpeedType = SpeedType.X1;

        /// <summary>
        /// Starts false, so the shine is applied on the first UpdateView that sees running game
        /// time.
        /// </summary>
        private bool _effectEnabled;

        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            _button.onClick.AddListener(OnClick);
        }

        public void UpdateView()
        {
            // Starting from the cached value means that player states other than the three speeds,
            // such as Pause, keep the last speed sprite shown.
            var currentSpeedType = _currentSpeedType;
            
            switch (SceneMain.TimeController.CurrentPlayerTimeState)
            {
                case Enums.PlayerTimeState.SpeedX1:
                    currentSpeedType = SpeedType.X1;
                    break;
                case Enums.PlayerTimeState.SpeedX2:
                    currentSpeedType = SpeedType.X2;
                    break;
                case Enums.PlayerTimeState.SpeedX3:
                    currentSpeedType = SpeedType.X3;
                    break;
            }

            if (_currentSpeedType != currentSpeedType)
            {
                UpdateImage(currentSpeedType);
                _currentSpeedType = currentSpeedType;
            }

            // The shine is off while game time is uninitialised or paused by the player or the UI,
            // and on for every other game time state.
            var effectEnabled =
                SceneMain.TimeController.CurrentGameTimeState switch
                {
                    Enums.GameTimeState.UnInit => false,
                    Enums.GameTimeState.Pause => false,
                    Enums.GameTimeState.UiPause => false,
                    _ => true,
                };

            if (_effectEnabled != effectEnabled)
            {
                Image.material = effectEnabled ? _shineMaterial : null;
                _effectEnabled = effectEnabled;
            }
        }

        private void UpdateImage(SpeedType speedType)
        {
            switch (speedType)
            {
                case SpeedType.X1:
                    Image.sprite = SpeedX1;
                    break;
                case SpeedType.X2:
                    Image.sprite = SpeedX2;
                    break;
                case SpeedType.X3:
                    Image.sprite = SpeedX3;
                    break;
            }
        }

        private void OnClick()
        {
            // Clicks outside the main scene are ignored.
            if (SceneMain.SceneStateController.CurrentScene != Enums.SceneState.Main)
            {
                return;
            }
        
            SwitchTimeMode();
        }
        
        private void SwitchTimeMode()
        {
            // Pause resumes at X1 instead of stepping to the next speed. Any player state not
            // listed here leaves the speed unchanged.
            switch (SceneMain.TimeController.CurrentPlayerTimeState)
            {
                case Enums.PlayerTimeState.SpeedX3:
                case Enums.PlayerTimeState.Pause:
                    SceneMain.TimeController.PlayerSetSpeedX1Game();
                    break;
                case Enums.PlayerTimeState.SpeedX1:
                    SceneMain.TimeController.PlayerSetSpeedX2Game();
                    break;
                case Enums.PlayerTimeState.SpeedX2:
                    SceneMain.TimeController.PlayerSetSpeedX3Game();
                    break;
            }
        }
    }
}
