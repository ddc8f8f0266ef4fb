/*
 * Disables the assigned GameObject whenever its public OnAnimationEnds method is invoked.
 */
using UnityEngine;

namespace Utils
{
    public class DeactivateOnAnimationEnds : MonoBehaviour
    {
        public GameObject GameObject;

        public void OnAnimationEnds()
        {
            GameObject.SetActive(false);
        }
    }
}
