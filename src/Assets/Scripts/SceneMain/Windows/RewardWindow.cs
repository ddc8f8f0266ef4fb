/*
 * Shows the campaign's pending rewards as card buttons, titles them with a localized hint, and
 * lets the player finish the reward step. ShowRewards rebuilds the buttons from the campaign's
 * reward list and hands them to the cards viewer. It then activates the window and adds a full
 * input blocker keyed by this instance's id. Skip grants every reward, tells the campaign service
 * the step is finished and removes that blocker. Update re-evaluates the skip button every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.SceneMain.Prefabs.Interfaces;
using Core;
using Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using SceneMain;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using SelectMenu;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardWindow : CampaignMonoBehaviour, IWindowWithCloseEvent, IOnCampaignFinishedConsumer
{
	/// <summary>
	/// Receives the freshly built buttons in ShowRewards and is passed to each button in Init.
	/// </summary>
	[SerializeField] private WindowCardsViewerPrefab _windowCardsViewer;
	[SerializeField] private TextMeshProUGUI _titleText;
	public RewardWindowCardPrefab RewardButtonPrefab;
	public RectTransform RewardContainer;
	
	/// <summary>
	/// Buttons from the latest ShowRewards call; UpdateView and Skip read it, and CreateRewards
	/// empties it before rebuilding.
	/// </summary>
	private readonly List<RewardWindowCardPrefab> _rewardButtons = new List<RewardWindowCardPrefab>();
	public Button SkipButton;
	public event EventHandler OnClose;

	public override void Awake()
	{
		base.Awake();
		SkipButton.onClick.AddListener(Skip);
		UpdateView();
	}

	public void Update()
	{
		UpdateView();
	}

	public void Close()
	{
		HideWindow();
		OnClose?.Invoke(this, EventArgs.Empty);
	}

	public void OnCampaignFinished()
	{
		// Hides without raising OnClose, unlike Close.
		HideWindow();
	}

	public void ShowRewards()
	{
		var rewards = CampaignEnvironment.CampaignService.Campaign.Rewards;
		if (rewards != null)
		{
			var result = CreateRewards(rewards);
			_windowCardsViewer.Init(result);
		}

		// Runs even when rewards is null; UpdateTitleText then returns early and the previous
		// title text stays.
		UpdateTitleText(rewards);

		gameObject.SetActive(true);

		GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
	}

	private void UpdateTitleText(List<IReward> rewards)
	{
		if (rewards == null)
		{
			return;
		}
		
		string res;
		// Checks run in priority order: a campaign with no finished nodes gets the start hint even
		// if it has RemoveCard rewards, and RemoveCard outranks SelectCardOpportunity.
		if (!CampaignEnvironment.CampaignService.Campaign.HasFinishedNodes())
		{
			res = "StartCampaignWindowHint";
		}
		else if (rewards.Any(x => x.RewardTypeCode == RewardTypeCode.RemoveCard))
		{
			res = "RewardsWindowRemoveCardHint";
		}
		else if (rewards.Any(x => x.RewardTypeCode == RewardTypeCode.SelectCardOpportunity))
		{
			res = "RewardsWindowAddCardAndBravatorCardHint";
		}
		else
		{
			res = "RewardsWindowAddCardHint";
		}
		
		_titleText.text = LocalizationDataManager.Translate(res);
	}

	private List<BaseWindowCardPrefab> CreateRewards(IEnumerable<IReward> rewards)
	{
		var result = new List<BaseWindowCardPrefab>();
		// Old buttons are destroyed before new ones are built, so repeated ShowRewards calls don't
		// stack buttons in the container.
		foreach (var activeRewardButton in _rewardButtons.ToArray())
		{
			Destroy(activeRewardButton.gameObject);
		}

		_rewardButtons.Clear();

		foreach (var reward in rewards)
		{
			var rewardWindowCardPrefab = CreateRewardButton(reward);
			result.Add(rewardWindowCardPrefab);
		}

		return result;
	}

	private RewardWindowCardPrefab CreateRewardButton(IReward reward)
	{
		var rewardButton = Instantiate(RewardButtonPrefab, RewardContainer);
		// Each button gets the viewer, this window's game object and the shared button list
		// itself.
		rewardButton.Init(_windowCardsViewer, reward, gameObject, _rewardButtons);
		_rewardButtons.Add(rewardButton);

		return rewardButton;
	}

	private void UpdateView()
	{
		// All() is true on an empty sequence, so with no SelectCardOpportunity rewards the skip
		// button shows at once; with two such rewards it shows only after both are selected.
		var active = _rewardButtons.Where(x => x.Reward.RewardTypeCode == RewardTypeCode.SelectCardOpportunity).All(x => x.Reward.RewardIsSelected);
		SkipButton.gameObject.SetActive(active);
	}

	private void Skip()
	{
		// Every button's reward is granted here, not only the selected ones.
		foreach (var rewardButton in _rewardButtons)
		{
			rewardButton.Reward.GetReward();
		}

		CampaignEnvironment.CampaignService.RewardFinish();
		GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
		// In the Main scene the window is not closed here and OnClose is not raised.
		if (SceneStateController.CurrentScene != SceneState.Main)
		{
			Close();
		}
	}

	private void HideWindow()
	{
		gameObject.SetActive(false);
	}
}
