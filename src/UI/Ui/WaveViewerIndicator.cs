/*
 * Marks one wave on screen. Init looks up the clan of the wave's first part for the icon and
 * registers the marker with the tooltip controller, which reads the tooltips built from the wave.
 * Only one movement coroutine runs at a time: isMove is set when one starts and cleared when it is
 * stopped or the marker is deactivated. Pointer enter and exit are passed on as events, and
 * ShowTimer starts the countdown for the first wave part.
 */
using System;
using System.Collections;
using Global;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Factories;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using SceneMain;
using SceneMain.Helpers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WaveViewerIndicator : EntityPrefab, IPointerEnterHandler, IPointerExitHandler, ITooltipVictim
{
    /// <summary>
    /// Places the tooltip 30 units below the marker's screen position.
    /// </summary>
    private const int TooltipOffsetY = -30;

    [SerializeField] private WaveTimer _wavetimer;
    [SerializeField] private Image _icon;

    private Wave _wave;
    private IEnumerator _currentMovemnent;
    public RectTransform RectTransform;
    public bool isMove = false;
    private BravatorClanModel _bravatorClanModel;

    public bool TextUpdateNeeded => false;
    public Vector3 ToolTipPositionOnScreen => new(transform.position.x, transform.position.y + TooltipOffsetY, 0);
    public TooltipInfo[] Tooltips => WaveTooltipHelper.GetWaveTooltip(_wave);
    public event EventHandler<EventArgs> OnMouseEnterEvent;
    public event EventHandler<EventArgs> OnMouseExitEvent;

    public Guid WavePartId => _wave.Code;
    public Vector3 ToolTipVictimPositionOnScreen => transform.position;

    public void Init(Wave wave)
    {
        _wave = wave;
        // The wave needs at least one part; its first part's spawn point decides the clan and
        // icon.
        _bravatorClanModel = GameDataManager.Instance.BravatorClans.GetItem(_wave.Parts[0].BravatorSpawnPoint.BravatorClanSpawnInfo.BravatorClanCode);
        SetWaveIcon();
        TooltipsWindowController.Instance.RegisterVictim(this);
        gameObject.SetActive(true);
    }

    public void ShowTimer()
    {
        _wavetimer.Init(_wave.Parts[0]);
    }

    public void StartMovement(IEnumerator currentMovement)
    {
        // Any running movement is stopped first, so two movements never run together.
        StopMovement();
        _currentMovemnent = currentMovement;
        isMove = true;

        StartCoroutine(_currentMovemnent);
    }

    public void StopMovement()
    {
        // With no movement running this does nothing.
        if (_currentMovemnent != null)
        {
            StopCoroutine(_currentMovemnent);
            isMove = false;
            _currentMovemnent = null;
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        // The attached timer is hidden along with the marker.
        _wavetimer.gameObject.SetActive(false);
        gameObject.SetActive(false);
        isMove = false;
    }

    public void SetSelectedIcon()
    {
        // Swaps to the clan's selected image; SetWaveIcon restores the normal icon.
        _icon.sprite = Utils.AssetBundleLoader.GetSprite(_bravatorClanModel.SelectedImage);
    }

    private void SetWaveIcon()
    {
        _icon.sprite = Utils.AssetBundleLoader.GetSprite(_bravatorClanModel.IconImage);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
    }
}
