// Stand-in for the SoftMaskForUGUI package's SoftMask: a mask component that only keeps its enabled state.
using UnityEngine;

namespace Coffee.UISoftMask
{
    public class SoftMask : MonoBehaviour
    {
    }
}
