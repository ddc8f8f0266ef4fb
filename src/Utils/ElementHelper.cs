/*
 * Builds two-color fading gradients and looks up an element's display color by its code through
 * the game data manager.
 */
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using UnityEngine;

namespace Utils
{
    public static class ElementHelper
    {
        public static Gradient GetElementalGradient(Color start, Color end)
        {
            var grad = new Gradient();
            var colorKey = new GradientColorKey[2];

            colorKey[0].color = start;
            colorKey[0].time = 0.0f;

            colorKey[1].color = end;
            colorKey[1].time = 1.0f;

            // Alpha falls from 0.75 at the start to 0.2 midway and 0 at the end, so the gradient
            // fades out while its color blends from start to end.
            var alphaKey = new GradientAlphaKey[3];

            alphaKey[0].alpha = 0.75f;
            alphaKey[0].time = 0.0f;

            alphaKey[1].alpha = 0.2f;
            alphaKey[1].time = 0.5f;

            alphaKey[2].alpha = 0.0f;
            alphaKey[2].time = 1.0f;

            grad.SetKeys(colorKey, alphaKey);
            return grad;
        }

        public static Color GetColor(this Element element, IGameDataManager gameDataManager)
            => gameDataManager.Elements.GetItem(element.Code).Color;
    }
}
