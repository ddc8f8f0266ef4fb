/*
 * Button for one act on a selection menu, set up by Init with a domain act whose code selects its
 * ActModel. Init also builds a single translated tooltip and registers with the tooltip
 * controller, which OnDisable undoes. Lock, Unlock and Select swap the button sprite for the
 * model's images; Unlock also hooks the click to load the act through the level selector and then
 * show the selected sprite. Pointer enter and exit are passed on as events.
 */
using System;
using Global;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using SceneMain.Layouts;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class ActButton : EntityPrefab, ITooltipVictim, IPointerEnterHandler, IPointerExitHandler
{
    private ActModel _actModel;
    private Bravator.Core.Domain.Act _act;

    [SerializeField] private Image Image;
    [SerializeField] private Button Button;
    
    #region ITooltipVictim implementation
    
    public bool TextUpdateNeeded => false;
    public Vector3 ToolTipPositionOnScreen => Vector3.zero;
    public Vector3 ToolTipVictimPositionOnScreen => transform.position;
    public TooltipInfo[] Tooltips { get; private set; }
    
    #endregion

    public event EventHandler<EventArgs> OnMouseEnterEvent;
    public event EventHandler<EventArgs> OnMouseExitEvent;
    
    public void Init(Bravator.Core.Domain.Act act)
    {
        _act = act;
        var actModel = GameDataManager.Instance.Acts[act.Code];
        _actModel = actModel;
        Tooltips = new[]
        {
                new TooltipInfo(Bravator.Core.LocalizationData.LocalizationDataManager.Translate(_actModel.TitleTranslation), null),
        };
        TooltipsWindowController.Instance.RegisterVictim(this);
    }

    public void AddActionOnButton(UnityEngine.Events.UnityAction action)
    {
        Button.onClick.AddListener(action);
    }

    public void Lock()
    {
        Image.sprite = Utils.AssetBundleLoader.GetSprite(_actModel.LockImage);
    }

    public void Unlock()
    {
        Image.sprite = Utils.AssetBundleLoader.GetSprite(_actModel.UnlockImage);
        // Each Unlock call adds one more click listener, so a click runs LoadCurrentAct once per
        // Unlock call made.
        ActivateButton();
    }

    public void Select()
    {
        Image.sprite = Utils.AssetBundleLoader.GetSprite(_actModel.SelectImage);
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
    }

    private void OnDisable()
    {
        // Re-enabling the object does not register it again; only Init does.
        TooltipsWindowController.Instance.DeleteVictim(this);
    }

    private void ActivateButton()
    {
        Button.onClick.AddListener(LoadCurrentAct);
    }
    
    private void LoadCurrentAct()
    {
        // Covers a click on a button whose Init has not run.
        if (_act == null)
        {
            return;
        }
        
        SelectMenu.LevelSelector.Instance.LoadAct(_act);
        Select();
    }
}
