/*
 * Registers the object as background with GlobalBlockerObserver and hides it while the UI is
 * blocked, as long as it has been unpaused.
 */
using SceneMain.Messengers;
using UnityEngine;

namespace Utils.UtilComponents
{
    public class HideIfBackgroundComponent : MonoBehaviour
    {
        private bool _isHiddenByBlocker;
        /// <summary>
        /// False until UnPause, so a new object is never hidden automatically.
        /// </summary>
        private bool _isActive;

        private void OnEnable()
        {
            GlobalBlockerObserver.Instance.TryAddBackgroundObject(this);
        }

        private void Update()
        {
            if (_isActive && !_isHiddenByBlocker && GlobalBlockerObserver.Instance.UiBlocked)
            {
                Hide();
            }
        }

        private void OnDisable()
        {
            // Hide deactivates the object, which runs OnDisable; the flag is cleared and the
            // registration kept, so the observer can still reach the object and Show it again.
            if (_isHiddenByBlocker)
            {
                _isHiddenByBlocker = false;
                return;
            }

            GlobalBlockerObserver.Instance?.TryRemoveBackgroundObject(this);
        }

        public void Hide()
        {
            _isHiddenByBlocker = true;
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Pause()
        {
            _isActive = false;
        }

        public void UnPause()
        {
            _isActive = true;
        }
    }
}
