/*
 * Shares three outline renderers among many callers by reference counting, with each
 * OutlineChannels value mapped to one renderer and one layer. ReserveOutlineChannel activates a
 * channel's renderer on its first reservation and only updates the colour on later ones.
 * ReleaseOutlineChannel decrements the count and deactivates the renderer when it reaches zero.
 * Each reservation needs exactly one matching release, or the outline stays on or switches off
 * while another caller still uses it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SceneMain
{
    public class OutlineRenderController : MonoBehaviour
    {
        [SerializeField] private OutlineRender _primaryOutlineRender;
        [SerializeField] private OutlineRender _secondaryOutlineRender;
        [SerializeField] private OutlineRender _reservedOutlineRender;

        /// <summary>
        /// Active reservations per channel; a missing key counts as zero.
        /// </summary>
        private readonly Dictionary<OutlineChannels, int> _reservationCounts = new Dictionary<OutlineChannels, int>();

        private void Awake()
        {
            // Each renderer gets its colour and layer once at Awake: yellow for primary, green for
            // secondary, white for reserved.
            _primaryOutlineRender.Init(Color.yellow, UiConstants.OutlineLayers.PrimaryLayer);
            _secondaryOutlineRender.Init(Color.green, UiConstants.OutlineLayers.SecondaryLayer);
            _reservedOutlineRender.Init(Color.white, UiConstants.OutlineLayers.ReservedLayer);
        }

        /// <summary>
        /// Uses the same channel mapping as GetOutlineRender and throws for any other value.
        /// </summary>
        public int GetOutlineLayer(OutlineChannels channelCode)
        {
            switch (channelCode)
            {
                case OutlineChannels.Yellow:
                    return UiConstants.OutlineLayers.PrimaryLayer;
                case OutlineChannels.Green:
                    return UiConstants.OutlineLayers.SecondaryLayer;
                case OutlineChannels.Reserved:
                    return UiConstants.OutlineLayers.ReservedLayer;
                default:
                    throw new ArgumentOutOfRangeException(nameof(channelCode), channelCode, null);
            }
        }

        public void ReserveOutlineChannel(OutlineChannels channelCode, Color? color, int[] additionalCullingMaskLayers)
        {
            // The renderer is resolved first, so an invalid channel throws before any count
            // changes.
            var outlineRender = GetOutlineRender(channelCode);
            _reservationCounts.TryGetValue(channelCode, out var count);
            _reservationCounts[channelCode] = count + 1;

            // Extra culling layers take effect only on the first activation. For example, a first
            // reservation moves the count from 0 to 1 and activates, and a second moves it from 1
            // to 2 and only recolours.
            if (count == 0)
            {
                outlineRender.Activate(color, additionalCullingMaskLayers);
            }
            else
            {
                outlineRender.UpdateColor(color);
            }
        }

        public void ReleaseOutlineChannel(OutlineChannels channelCode)
        {
            // Releases beyond the number of reservations are ignored, so the count never goes
            // below zero.
            if (!_reservationCounts.TryGetValue(channelCode, out var count) || count == 0)
            {
                return;
            }

            _reservationCounts[channelCode] = count - 1;

            // count holds the value before the decrement, so the release that takes it from 1 to 0
            // deactivates the renderer; after two reserves, only the second release turns the
            // outline off.
            if (count == 1)
            {
                GetOutlineRender(channelCode).Deactivate();
            }
        }

        private OutlineRender GetOutlineRender(OutlineChannels channelCode)
        {
            switch (channelCode)
            {
                case OutlineChannels.Yellow:
                    return _primaryOutlineRender;
                case OutlineChannels.Green:
                    return _secondaryOutlineRender;
                case OutlineChannels.Reserved:
                    return _reservedOutlineRender;
                default:
                    throw new ArgumentOutOfRangeException(nameof(channelCode), channelCode, null);
            }
        }
    }
}
