/*
 * Raycast target for full fog that offers no select, click or hover object but keeps a select
 * priority. It is active only while no movable camp is selected.
 */
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs
{
    public class FullFogPrefab : MonoBehaviour, IRayCastProvider
    {
        [SerializeField]
        private int _rayCastSelectPriority = 7;

        public IGlobalSelectable SelectObject => null;

        public IRaycastClickable ClickObject => null;

        public IRayCastHoverable HoverObject => null;

        public int SelectPriority => _rayCastSelectPriority;

        public bool IsActive => !MainController.Instance.MovableCampSelected;
    }
}
