/*
 * Keeps a renderer's visibility or draw order in step with whether its entity is fogged. In
 * show-in-fog-only mode the renderer is enabled only while the entity is fogged. Otherwise fogged
 * entities draw on the Tile UI layer at order -8 and unfogged ones on Units at order 0. The
 * constructor subscribes to OnIsFoggedChanged and applies the current state at once; Dispose
 * unsubscribes.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using UnityEngine;

public class OverFogRendererComponent : IDisposable
{
    private readonly Renderer _renderer;
    private readonly IFoggedEntity _entity;
    private readonly bool _showInFogOnly;
    
    private const string FoggedLayerName = "Tile UI";
    private const int FoggedSortingOrder = -8;
    
    private const string UnFoggedLayerName = "Units";
    private const int UnFoggedSortingOrder = 0;

    public OverFogRendererComponent(Renderer renderer, IFoggedEntity entity, bool showInFogOnly = false)
    {
        _renderer = renderer;
        _showInFogOnly = showInFogOnly;
        _entity = entity;

        _entity.OnIsFoggedChanged += IsFoggedChanged;
        IsFoggedChanged(_entity.IsFogged);
    }

    private void IsFoggedChanged(bool isFogged)
    {
        if (_showInFogOnly)
        {
            _renderer.enabled = isFogged;
            return;
        }
        
        _renderer.sortingLayerName = isFogged ? FoggedLayerName : UnFoggedLayerName;
        _renderer.sortingOrder = isFogged ? FoggedSortingOrder : UnFoggedSortingOrder;
    }

    public void Dispose()
    {
        _entity.OnIsFoggedChanged -= IsFoggedChanged;
    }
}
