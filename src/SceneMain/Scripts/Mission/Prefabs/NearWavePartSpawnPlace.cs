/*
 * Marker for a wave part about to spawn. Init stores the part, registers as a tooltip victim,
 * starts its WaveTimer, shows the clan icon and activates the object. When the mission reports
 * that this same part has spawned, Deactivate unregisters the tooltip, marks the indicator at the
 * part's location for deletion and destroys the object.
 */
using System;
using Bravator.Core.Domain;
using SceneMain;
using SceneMain.Components;
using SceneMain.Helpers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData;
using Utils;

public class NearWavePartSpawnPlace : MissionMonoBehaviour, ITooltipVictim, IRayCastHoverable, IOnMissionWavePartSpawnedConsumer
{
    [SerializeField] private WaveTimer WaveTimer;

    [SerializeField] private SpriteRenderer Image;

    protected WavePart WavePart;

    public event EventHandler<EventArgs> OnMouseEnterEvent;
    public event EventHandler<EventArgs> OnMouseExitEvent;

    public bool TextUpdateNeeded => false;
    public Vector3 ToolTipPositionOnScreen => Camera.main.WorldToScreenPoint(transform.position);

    /// <summary>
    /// This is built from the stored WavePart on each read, so Init must run first.
    /// </summary>
    public TooltipInfo[] Tooltips => WaveTooltipHelper.GetWavePartTooltip(WavePart);

    public Vector3 ToolTipVictimPositionOnScreen => Camera.main.WorldToScreenPoint(transform.position);

    public virtual void Init(WavePart wavePart)
    {
        base.Init();

        WavePart = wavePart;
        TooltipsWindowController.Instance.RegisterVictim(this);
        WaveTimer.Init(wavePart);
        UpdateView(wavePart.BravatorSpawnPoint.BravatorClanSpawnInfo.BravatorClanCode);
        
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Raycast hover in and out raise OnMouseEnterEvent and OnMouseExitEvent with empty args.
    /// </summary>
    public void RayCastHoverIn()
    {
        OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
    }

    public void RayCastHoverOut()
    {
        OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
    }

    public void OnMissionWavePartSpawned(WavePart wave)
    {
        if (wave == WavePart)
        {
            Deactivate();
        }
    }

    private void UpdateView(string clanCode)
    {
        // The icon name comes from the clan's game data entry and the sprite from
        // AssetBundleLoader.
        var iconName = GameDataManager.Instance.BravatorClans.GetItem(clanCode).IconImage;
        Image.sprite = AssetBundleLoader.GetSprite(iconName);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        TooltipsWindowController.Instance.DeleteVictim(this);
        NearWavePartSpawnPlaceController.Instance.MarkIndicatorToDelete(WavePart.Location);
        Destroy(gameObject);
    }
}
