/*
 * Registers the latest instance as a static singleton and starts hidden, with no other behaviour.
 */
using UnityEngine;

namespace SceneMain.Windows
{
    public class ErrorMessageWindow : MonoBehaviour
    {
        public static ErrorMessageWindow Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            gameObject.SetActive(false);
        }
    }
}
