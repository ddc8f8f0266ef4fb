/*
 * Drives the per-frame tick. Once per frame, it passes MainController's game speed and the frame
 * delta to the mission MonoService and the UI mission tick while a mission is active, and to the
 * UI tick in any case.
 */
using Core;
using UnityEngine;

namespace SceneMain
{
    public class MonoController : MonoBehaviour
    {
        public static MonoController Instance { get; private set; }

        public int LastTick => _lastTick;

        private int _lastTick = -1;

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            // Without a MainController instance nothing ticks, and an error is logged on every
            // frame.
            if (MainController.Instance == null)
            {
                Debug.LogError("MonoController - Update: MainController has no Instance!");
            }
            else if (_lastTick != Time.frameCount)
            {
                _lastTick = Time.frameCount;
                if (MissionEnvironment.IsActive)
                {
                    MissionEnvironment.MonoService?.Tick(MainController.Instance.GameSpeed, Time.deltaTime);
                }
                if (MissionEnvironment.IsActive)
                {
                    SceneMain.Messengers.UiMessenger.UiMissionTick(MainController.Instance.GameSpeed, Time.deltaTime);
                }
                SceneMain.Messengers.UiMessenger.UiTick(MainController.Instance.GameSpeed, Time.deltaTime);
            }
        }

        public void OnDestroy()
        {
            Instance = null;
        }
    }
}
