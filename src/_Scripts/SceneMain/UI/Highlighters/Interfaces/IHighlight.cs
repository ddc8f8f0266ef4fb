/*
 * Highlight effects on an entity prefab: an area effect drawn in a given color, and a selected
 * outline drawn on a channel. The outline can also take an optional color and extra culling
 * layers.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
namespace SceneMain
{
    public interface IHighlight : IEntityPrefab
    {
        void TurnAreaEffectOn(Color color);
        void TurnAreaEffectOff();
        /// <summary>
        /// The color can be null, and the extra culling mask layers default to null when not given.
        /// </summary>
        void TurnSelectedEffectOn(OutlineChannels channelCode, Color? color, int[] additionalCullingMaskLayers = null);
        void TurnSelectedEffectOff();
    }

    public enum OutlineChannels
    {
        /// <summary>
        /// Undefined is 0, the default of an unassigned field.
        /// </summary>
        Undefined = 0,
        Yellow = 1,
        Green = 2,
        Reserved = 3,
    }
}
