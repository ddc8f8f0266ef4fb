/*
 * Switches the quality level from the numeric keypad: for every frame that keys 0 to 4 are held,
 * Update applies the matching level index and includes expensive changes. If several keys are
 * held, they run in order, so the highest one wins.
 */
using Bravator.Core.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Utils
{
    public class QualityTest : MonoBehaviour
    {
        void Update()
        {
            if (Input.GetKey(KeyCode.Keypad0))
            {
                QualitySettings.SetQualityLevel(0, true);
            }
            if (Input.GetKey(KeyCode.Keypad1))
            {
                QualitySettings.SetQualityLevel(1, true);
            }
            if (Input.GetKey(KeyCode.Keypad2))
            {
                QualitySettings.SetQualityLevel(2, true);
            }
            if (Input.GetKey(KeyCode.Keypad3))
            {
                QualitySettings.SetQualityLevel(3, true);
            }
            if (Input.GetKey(KeyCode.Keypad4))
            {
                QualitySettings.SetQualityLevel(4, true);
            }
        }
    }
}
