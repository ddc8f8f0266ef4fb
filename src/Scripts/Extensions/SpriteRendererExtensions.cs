/*
 * Sets a sprite renderer's alpha and keeps its RGB; Color is a struct, so it is copied, edited and
 * assigned back.
 */
using UnityEngine;

namespace Utils.Extensions
{
    public static class SpriteRendererExtensions
    {
        public static void ChangeSpriteRendererAlpha(this SpriteRenderer spriteRenderer, float value)
        {
            var spriteColor = spriteRenderer.color;
            spriteColor.a = value;
            spriteRenderer.color = spriteColor;
        }
    }
}
