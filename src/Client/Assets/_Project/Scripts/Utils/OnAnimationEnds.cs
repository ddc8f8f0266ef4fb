/*
 * Forwards an animation event by calling the configured method on the target object.
 */
using TMPro;
using UnityEngine;

namespace Utils
{
    public class OnAnimationEnds : MonoBehaviour
    {
        public GameObject GameObject;
        public string FunctionName;

        public void OnObjectDied()
        {
            GameObject.SendMessage(FunctionName, SendMessageOptions.RequireReceiver);
        }
    }
}
