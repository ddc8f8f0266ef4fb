/*
 * Shows pooled numeric pop-ups with an icon, colouring the number by its sign and attaching each
 * one under the transform it is given.
 */
using System;
using UnityEngine;
using SceneMain.Containers;
using Transform = UnityEngine.Transform;

namespace SceneMain
{
    public class ScreenTextWithIconController : MonoBehaviour
    {
        private ReusableEntityPrefabContainer<NumericScreenTextWithIcon> _screenContainer;


        [SerializeField] private NumericScreenTextWithIcon screenTextWithIcon;

        public void Start()
        {
            // The pool is only created in Start, so ShowScreenNumericText must not be called
            // before Start has run.
            _screenContainer = new ReusableEntityPrefabContainer<NumericScreenTextWithIcon>(() => UnityEngine.Object.Instantiate(screenTextWithIcon));
        }


        public void ShowScreenNumericText(int value, Sprite icon, Color iconColor, Transform parent)
        {
            ShowScreenPrefabInner(value, icon, iconColor, Color.red, Color.green, parent);
        }

        private void ShowScreenPrefabInner(int value, Sprite icon, Color iconColor,
            Color textBelowZeroColor, Color textAboveZeroColor, Transform parent)
        {
            var screenTextWithIconPrefab = _screenContainer.ActivateItem();
            screenTextWithIconPrefab.transform.SetParent(parent);
            // Only positive values get the above-zero colour; zero and negative values both use
            // the below-zero colour.
            var textColor = value > 0 ? textAboveZeroColor : textBelowZeroColor;
            screenTextWithIconPrefab.Show(value, icon, iconColor, textColor);
        }
    }
}
