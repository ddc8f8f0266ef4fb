/*
 * Unity asset holding particle settings for an element effect: local and world particle counts and
 * textures, a colour, size values and an intensity. These default to white and 1.
 */
using UnityEngine;

namespace Bravator.VisualEffects.SO
{
    public class ElementVfxPreset : ScriptableObject
    {
        public int LocalParticleCount;
        public int WorldParticleCount;
        public Texture LocalTexture;
        public Texture WorldTexture;
        public Color Color = Color.white;
        public float Size = 1f;
        public float SizeOffsetMultiplier = 1f;
        public float Intensity = 1f;
    }
}
