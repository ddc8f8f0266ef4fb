/*
 * Sets the application's target frame rate once at Start from a serialized value, 120 by default.
 */
using UnityEngine;

namespace Utils.UtilComponents
{
    public class FpsTargetComponent : MonoBehaviour
    {
        [SerializeField]
        private int _targetFrameRate = 120;

        private void Start()
        {
            Application.targetFrameRate = _targetFrameRate;
        }
    }
}
