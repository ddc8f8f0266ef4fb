/*
 * An entity that can show a tooltip. It gives screen positions for the tooltip and for its target,
 * the tooltip entries, a flag for when the text needs a refresh, and mouse enter and exit events.
 */
using Bravator.Core.Domain.Interfaces;
using System;
using UnityEngine;

namespace SceneMain.Prefabs.Interfaces
{
    public interface ITooltipVictim : IEntity
    {
        /// <summary>
        /// When true, the tooltip text should be rebuilt from Tooltips instead of being reused.
        /// </summary>
        bool TextUpdateNeeded { get; }
        Vector3 ToolTipPositionOnScreen { get; }
        Vector3 ToolTipVictimPositionOnScreen { get; }
        TooltipInfo[] Tooltips { get; }
        event EventHandler<EventArgs> OnMouseEnterEvent;
        event EventHandler<EventArgs> OnMouseExitEvent;
    }
}
