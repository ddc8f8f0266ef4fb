/*
 * Shows the campaign corruption level as text and the raw corruption value as a filled image, and
 * supplies the tooltip describing the current level. The text is refreshed on enable, on campaign
 * corruption updates, and on the mission messenger's corruption-increment event, which is
 * subscribed in OnMissionStarted. During a mission a pending increment converted to levels is
 * shown in red after the level. When the mission ends, Consume rewrites the text to the level
 * alone. OnEnable and OnDisable register and remove this object with TooltipsWindowController, and
 * pointer enter and exit raise OnMouseEnterEvent and OnMouseExitEvent.
 */
using Core;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces.Cards;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Prefabs.Interfaces;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Utils.Events;
using Debug = UnityEngine.Debug;

public class CorruptionCounter: SelectMenu.CampaignMonoBehaviour,
    IOnCampaignCorruptionValueUpdatedConsumer, ITooltipVictim, IPointerEnterHandler, IPointerExitHandler,
    IOnCampaignMissionStartedConsumer, IMissionEventConsumer<WinEventArgs>, IDisposableConsumer
{
    [SerializeField]
    private TextMeshProUGUI _counterText;

    [SerializeField]
    private Image _corruptionImage;
    public bool TextUpdateNeeded => false;

    public Vector3 ToolTipPositionOnScreen { get; }

    public TooltipInfo[] Tooltips
    {
        get
        {
            // With no campaign service there is no level to describe, so no tooltip is offered.
            if (CampaignEnvironment.CampaignService == null)
            {
                return System.Array.Empty<TooltipInfo>();
            }

            // The campaign's CorruptionLevel is used directly as the index into the
            // CorruptionLevels list.
            var corruptionLevel = GameDataManager.Instance.CorruptionLevels[CampaignEnvironment.CampaignService.Campaign.CorruptionLevel];
            var title           = LocalizationDataManager.Translate(corruptionLevel.TitleTranslation);
            var description     = LocalizationDataManager.Translate(corruptionLevel.DescriptionTranslation);
            // A single tooltip, shown full width.
            return new[]
            {
                new TooltipInfo(title, description, true)
            };
        }
    }

    public Vector3 ToolTipVictimPositionOnScreen => transform.position;
    public event System.EventHandler<System.EventArgs> OnMouseEnterEvent;
    public event System.EventHandler<System.EventArgs> OnMouseExitEvent;

    public void OnEnable()
    {
        UpdateCounter();
        TooltipsWindowController.Instance.RegisterVictim(this);
    }

    public void OnDisable()
    {
        TooltipsWindowController.Instance.DeleteVictim(this);
    }

    public void OnMissionStarted()
    {
        // The increment subscription is made on each mission start, alongside registering for the
        // mission-ended win event.
        MissionEnvironment.MissionMessenger.OnCorruptionIncrementUpdated += CorruptionIncrementUpdated;
        MissionEnvironment.MissionMessenger.Register<WinEventArgs>(MissionEvent.MissionEnded, this);
    }

    public void OnCorruptionValueUpdated()
    {
        UpdateCounter();
    }

    public void Consume(WinEventArgs eventArgs)
    {
        // Shows the level alone and clears the text at zero, dropping any red increment; the fill
        // image is left unchanged.
        int the = CampaignEnvironment.CampaignService.Campaign.CorruptionLevel;
        _counterText.text = the > 0 ? the.ToString() : string.Empty;
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        OnMouseEnterEvent?.Invoke(this, System.EventArgs.Empty);
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        OnMouseExitEvent?.Invoke(this, System.EventArgs.Empty);
    }

    private void CorruptionIncrementUpdated(object sender, System.EventArgs e)
    {
        UpdateCounter();
    }

    private void UpdateCounter()
    {
        var campaign = CampaignEnvironment.CampaignService.Campaign;
        var corruptionValue = campaign.CorruptionLevel;
        var maxCorruptionValue = campaign.MaxCorruptionValue;
        // Zero outside a mission; otherwise the mission's CorruptionIncrement is turned into a
        // number of levels by CorruptionHelper, using the campaign maximum and the count of
        // defined levels.
        var increment = MissionEnvironment.MissionService == null ? 0
            : CorruptionHelper.GetCorruptionLevel(MissionEnvironment.MissionDataManager.Mission.CorruptionIncrement, campaign.MaxCorruptionValue, GameDataManager.Instance.CorruptionLevels.Count);

        // Produces one of three forms, e.g. level 2 with increment 1 gives "2 + 1" with the 1 in
        // red, level 2 alone gives "2", and level 0 with no increment gives empty text.
        if (increment > 0)
        {
            _counterText.text = string.Format("{0} + <color=red>{1}</color>", corruptionValue, increment);
        }
        else if (corruptionValue > 0)
        {
            _counterText.text = string.Format("{0}", corruptionValue);
        }
        else
        {
            _counterText.text = string.Empty;
        }

        // The fill uses the raw CorruptionValue, not the level; e.g. 30 of a 100 maximum fills 0.3
        // of the image.
        float t = (float)campaign.CorruptionValue / (float)maxCorruptionValue;
        _corruptionImage.fillAmount = t;
    }
}
