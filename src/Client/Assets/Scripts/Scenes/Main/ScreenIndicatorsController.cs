/*
 * Keeps off-screen indicators from overlapping: each indicator registers with the controller, and
 * when its screen spot is taken, FindFreePosition moves it toward the screen's vertical center
 * until CheckMovementPosition finds no other indicator within one icon width.
 */
using System.Collections.Generic;
using SceneMain.Prefabs.Ui.ScreenIndicators;
using Utils;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain
{
    public class ScreenIndicatorsController : MonoBehaviour
    {
        private readonly List<IScreenIndicator> _indicators = new List<IScreenIndicator>();

        [SerializeField] private WavePreparingScreenIndicatorsController _preparingScreenIndicatorsController;
        [SerializeField] private WaveSpawnedScreenIndicatorsController  _spawnedScreenIndicatorsController;
        [SerializeField] private VaultScreenIndicatorContainer          _vaultScreenIndicatorContainer;

        public void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Converts each other indicator's world position to screen space with the mission camera.
        /// The spot counts as taken when one lies closer than the caller's image width times the
        /// resolution scale.
        /// </summary>
        public bool CheckMovementPosition(Vector2 position, IScreenIndicator caller)
        {
            foreach (var indicator in _indicators)
            {
                if (indicator != caller)
                {
                    if (Vector3.Distance(MainController.Instance.Camera2DController.Camera.WorldToScreenPoint(indicator.transform.position), position) < caller.Image.rectTransform.sizeDelta.x * PlayerOptionsManager.Instance.ResolutionScaleFactor)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each try moves toward the vertical center by a step of a quarter image height times the
        /// growing counter. Example: height 40, scale 1, step 10 gives offsets of 10, 30 and 60. If
        /// a try leaves zoneY (x is the minimum, y the maximum), the original position is returned.
        /// </summary>
        public Vector2 FindFreePosition(Vector2 currentPos, Vector2 zoneY, IScreenIndicator caller)
        {
            int i = 1;
            bool positionIsFree = false;
            var oldPos = currentPos;
            while (!positionIsFree)
            {
                float move_step = caller.Image.rectTransform.sizeDelta.y / 4 * PlayerOptionsManager.Instance.ResolutionScaleFactor;
                if (currentPos.y > Screen.height / 2f)
                {
                    currentPos -= new Vector2(0, move_step * i);
                }
                else
                {
                    currentPos += new Vector2(0, move_step * i);
                }
                if (currentPos.y > zoneY.y || currentPos.y < zoneY.x)
                {
                    return oldPos;
                }
                positionIsFree = CheckMovementPosition(currentPos, caller);
                i++;
            }
            return currentPos;
        }

        public void AddIndicator(IScreenIndicator indicator)
        {
            _indicators.Add(indicator);
        }

        public void RemoveIndicator(IScreenIndicator indicator)
        {
            _indicators.Remove(indicator);
        }


        public static ScreenIndicatorsController Instance;
    }
}
