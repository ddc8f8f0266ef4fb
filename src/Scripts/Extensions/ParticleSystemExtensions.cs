/*
 * Recolours a particle system to match a game element. The element overload looks up the element's
 * two colours in the shared game data and passes them to the colour overload. That overload makes
 * each particle's start colour a random pick between the two colours. Only when trails are enabled
 * does it also recolour the trails and give them a gradient that fades in and out along their
 * length.
 */
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Utils.Extensions
{
    public static class ParticleSystemExtensions
    {
        public static void UpdateViewToElement(this ParticleSystem particle, ElementCode element)
        {
            // Reads from the global game data singleton, so that data must be loaded before this
            // is called.
            var elementInfo = GameDataManager.Instance.Elements.GetItem(element);
            
            var element32Color = elementInfo.Color;
            var altElement32Color = elementInfo.AltColor;
            // Both stored colours are converted to Color so the colour overload can do all the
            // work.
            particle.UpdateViewToElement((Color)element32Color, (Color)altElement32Color);
        }

        public static void UpdateViewToElement(this ParticleSystem particle, Color elementColor, Color altElementColor)
        {
            // A MinMaxGradient built from two colours gives each particle a random start colour
            // between the two constants.
            var gradient = new ParticleSystem.MinMaxGradient(elementColor, altElementColor);

            // main and trails are struct handles onto the live system, so setting properties
            // through a local still changes the particle system without assigning the module back.
            var particleMain = particle.main;
            particleMain.startColor = gradient;

            var trailModule = particle.trails;
            // A disabled trail module keeps whatever colours it had before.
            if (trailModule.enabled)
            {
                trailModule.colorOverLifetime = gradient;

                var gradientEdit = new Gradient();
                var gradientMain = new[]
                {
                    new GradientColorKey(elementColor, 0f),
                    new GradientColorKey(altElementColor, 1f)
                };

                // Alpha rises from 0 at the trail's start to full at 67.5% of its length and falls
                // back to 0 at the end, so trails fade at both ends.
                var gradientAlpha = new[]
                {
                    new GradientAlphaKey(0, 0),
                    new GradientAlphaKey(1, .675f),
                    new GradientAlphaKey(0, 1)
                };

                gradientEdit.SetKeys(gradientMain, gradientAlpha);
                trailModule.colorOverTrail = gradientEdit;
            }
        }
    }
}
