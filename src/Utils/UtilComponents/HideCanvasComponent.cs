/*
 * Enables or disables a serialized Canvas when the InputController raises its show and hide
 * events, subscribing in Start and unsubscribing in OnDestroy.
 */
using System;
using UnityEngine;

namespace Utils.UtilComponents
{
    public class HideCanvasComponent : MonoBehaviour
    {
        [SerializeField]
        private Canvas _canvas;
        
        private void Start()
        {
            InputController.Instance.OnShowCanvas += OnShowCanvas;
            InputController.Instance.OnHideCanvas += OnHideCanvas;
        }

        private void OnHideCanvas(object sender, EventArgs e)
        {
            _canvas.enabled = false;
        }

        private void OnShowCanvas(object sender, EventArgs e)
        {
            _canvas.enabled = true;
        }

        private void OnDestroy()
        {
            // InputController.Instance must still exist here, since it is used without a null
            // check.
            InputController.Instance.OnShowCanvas -= OnShowCanvas;
            InputController.Instance.OnHideCanvas -= OnHideCanvas;
        }
    }
}
