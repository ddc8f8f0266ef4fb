/*
 * Shows a 0–1 value as a horizontal bar whose width and gradient color follow the value.
 */
using Bravator.Core.Common;
using UnityEngine;

namespace SceneMain.Prefabs
{
    public class ValueBar : MonoBehaviour
    {
        public Gradient Color;
        public SpriteRenderer Bar;
        public SpriteRenderer BackGround;

        public void UpdateBar(float value)
        {
            // NaN hides the bar. Otherwise the bar shows only for values above 0 but is still
            // resized and recolored.
            if (float.IsNaN(value))
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(value > 0);

            UpdateSize(value);
            UpdateColor(value);
        }

        /// <summary>
        /// Width is 10 times the value, and the bar is shifted left by the width it lacks. For
        /// example, 0.5 gives a scale of 5 and a correction of -5, so x is -0.05.
        /// </summary>
        private void UpdateSize(float value)
        {
            var maxSize = 10f;
            var newSize = maxSize * value;
            Bar.transform.localScale = new Vector3(newSize, Bar.transform.localScale.y, Bar.transform.localScale.z);

            var positionCorrector = -(maxSize - newSize);
            Bar.transform.localPosition = new Vector3(positionCorrector / 100, 0, 0); //magic number

        }

        private void UpdateColor(float value)
        {
            // The gradient is read reversed: a full bar samples the gradient at 0 and an empty one
            // at 1. The background uses the same color at half alpha.
            value = 1 - value;
            var outlineColor = Color.Evaluate(value);
            var backgroundColor = outlineColor;
            backgroundColor.a = 0.5f;

            Bar.color = outlineColor;
            BackGround.color = backgroundColor;
        }
    }
}
