/*
 * Hides itself once Init hands it the log controller, shows again on Activate, raises its own
 * OnClick event when clicked, and tells that controller when the pointer enters or leaves it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace SceneMain
{
    public class ActivateLogWindowButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private InGameLogController _logController;

        public UnityEvent OnClick { get; } = new UnityEvent();

        public void Init(InGameLogController logController)
        {
            _logController = logController;
            Deactivate();
        }

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClick.Invoke();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The hover handlers use the controller stored by Init, so Init must run before the
            // pointer can reach the button.
            _logController.LogPrefabHoverIn();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _logController.LogPrefabHoverOut();
        }
    }
}
