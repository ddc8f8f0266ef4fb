/*
 * Singleton pause panel that starts hidden in Awake and is shown or hidden only through Show and
 * Hide, which toggle its GameObject.
 */
using UnityEngine;

namespace SceneMain.Windows
{
    public class PauseWindow : MonoBehaviour
    {
        public static PauseWindow Instance { get; private set; }
        
        void Awake()
        {
            Instance = this;
            
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
