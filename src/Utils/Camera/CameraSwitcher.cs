/*
 * Switches between a 2D and a 3D camera object on each F7 press, only when cheats were enabled in
 * settings at Awake.
 */
using UnityEngine;

namespace Utils.Camera
{
    public class CameraSwitcher : MonoBehaviour
    {
        public GameObject Camera2D;
        public GameObject Camera3D;

        /// <summary>
        /// Read once in Awake; changing the setting later has no effect.
        /// </summary>
        private bool _cheatsEnabled;
        /// <summary>
        /// Starts false, so the first F7 press turns on the 3D camera whatever the scene's initial
        /// active state.
        /// </summary>
        private bool _isDebugMode;

        private void Awake()
        {
            _cheatsEnabled = Bravator.Core.GameData.GameDataManager.Instance.Settings.CheatsEnabled;
        }

        // Update is called once per frame
        public void Update()
        {
            if (_cheatsEnabled && Input.GetKeyDown(KeyCode.F7))
            {
                if (_isDebugMode)
                {
                    _isDebugMode = false;
                    Camera2D.SetActive(true);
                    Camera3D.SetActive(false);
                }
                else
                {
                    _isDebugMode = true;
                    Camera2D.SetActive(false);
                    Camera3D.SetActive(true);
                }
            }
        }
    }
}
