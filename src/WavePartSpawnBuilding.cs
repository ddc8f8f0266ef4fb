/*
 * Scene object for a wave spawn point. Init places it on the map point for a location, activates
 * it, creates a night-light component and registers it with the tooltip window.
 * PrepareBuildingToSpawnNextWave loads the tooltips and timer for a wave part. As a hover target
 * it raises enter and exit events and turns on a hover outline on enter. SelectObject returns
 * null, and ClickObject has no setter and is never assigned, so this object offers nothing to
 * select or click.
 */
using System;
using System.Collections.Generic;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.Components;
using SceneMain.Helpers;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Rendering.Universal;
using Utils;
using Utils.UtilComponents;
using Vector3 = UnityEngine.Vector3;
using WavePart = Bravator.Core.Domain.WavePart;

public class WavePartSpawnBuilding : EntityPrefab, ITooltipVictim, IRayCastHoverable, IRayCastProvider
{
    public IGlobalSelectable SelectObject => null;
    public IRaycastClickable ClickObject { get; }
    public IRayCastHoverable HoverObject => this;
    public int SelectPriority => 0;
    /// <summary>
    /// Hovering is inactive while a movable camp is selected in MainController.
    /// </summary>
    public bool IsActive => !MainController.Instance.MovableCampSelected;
    public bool TextUpdateNeeded => false;
    /// <summary>
    /// Both screen positions project the building's world position through Camera.main on every
    /// read.
    /// </summary>
    public Vector3 ToolTipPositionOnScreen => Camera.main.WorldToScreenPoint(transform.position);
    /// <summary>
    /// Tooltips stays null until PrepareBuildingToSpawnNextWave sets it.
    /// </summary>
    public TooltipInfo[] Tooltips { get; private set; }
    public Vector3 ToolTipVictimPositionOnScreen => Camera.main.WorldToScreenPoint(transform.position);


    private NightLightComponent _nightLightComponent;
    
    [SerializeField] private List<Light2D> _lightSources;
    [SerializeField] private GameObject _nightContainer;
    [SerializeField] private BuildingHighlightComponent _highlightComponent;
    [SerializeField] private WaveTimer _timer;

    public event EventHandler<EventArgs> OnMouseEnterEvent;
    public event EventHandler<EventArgs> OnMouseExitEvent;

    public void Init(Point location)
    {
        gameObject.transform.position = Map2DHelper.ConvertToMapPoint(location);
        gameObject.SetActive(true);

        // Each Init creates a new night-light component, which OnDisable disposes.
        _nightLightComponent = new NightLightComponent(_lightSources, _nightContainer);
        TooltipsWindowController.Instance.RegisterVictim(this);
    }

    public void PrepareBuildingToSpawnNextWave(WavePart wavePart)
    {
        Tooltips = WaveTooltipHelper.GetWavePartTooltip(wavePart);
        _timer.Init(wavePart);
    }

    public void RayCastHoverIn()
    {
        OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        // The outline goes on the hover channel in the not-selectable colour from the UI settings.
        HighlightController.Instance.TurnSelectedEffectOn(_highlightComponent,
            UiConstants.OutlineLayers.HoverOutlineChannelCode, true,
            GameDataManager.Instance.UiSettings.OutlineNotSelectableItemColor);
    }

    public void RayCastHoverOut()
    {
        // Hover out only raises OnMouseExitEvent.
        OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
    }

    private void OnDisable()
    {
        _nightLightComponent.Dispose();
    }
}
