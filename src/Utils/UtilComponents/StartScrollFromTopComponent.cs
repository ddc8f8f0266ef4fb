using UnityEngine;
using UnityEngine.UI;

namespace Utils.UtilComponents
{
    public class StartScrollFromTopComponent: MonoBehaviour
    {
        [SerializeField]
        private ScrollRect _scrollRect;
        
        private bool _scrollToTopRequired = false;

        /// <summary>
        /// Each enable schedules exactly one reset on the next Update.
        /// </summary>
        private void OnEnable()
        {
            _scrollToTopRequired = true;
        }

        private void Update()
        {
            // Вынуждены скроллить вверх на апдейте, т.к. огромный ScrollRect не отрабатывает последние фреймы корректно
            if (_scrollToTopRequired)
            {
                _scrollToTopRequired = false;
                // A normalised y of 1 is the top, and x 0 is the left edge.
                _scrollRect.normalizedPosition = new Vector2(0, 1);
            }
        }
    }
}
