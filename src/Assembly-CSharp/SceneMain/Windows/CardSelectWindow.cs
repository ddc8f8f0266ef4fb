using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using Utils.UtilComponents;
namespace SceneMain.Windows
{

	public class CardSelectWindow : MonoBehaviour, IOnCampaignFinishedConsumer, ICampaignConsumer, IConsumer
	{
		private readonly List<SelectCardPrefab> _items = new List<SelectCardPrefab>();

		[SerializeField]
		private GridLayoutGroup _grid;

		[SerializeField]
		private Button _skipButton;

		[SerializeField]
		private Button _backButton;

		[SerializeField]
		private SelectCardPrefab _cardPrefab;

		[SerializeField]
		private TextMeshProUGUI _title;

		[SerializeField]
		private TextMeshProUGUI _skipButtonText;

		[SerializeField]
		private Button _nextRewardButton;

		[SerializeField]
		private Button _previousRewardButton;

		[SerializeField]
		private NotifyWindow _notifyWindow;

		private ICardSelectProcessor _selectProcessor;

		private RewardWindowCardPrefab _rewardButton;

		private GameObject _parentWindow;

		private UnityAction _selectCardAdditionalAction;

		public static CardSelectWindow Instance { get; private set; }

		public void Awake()
		{
			Instance = this;
			_backButton.onClick.AddListener(delegate
			{
				OnClick_Back();
			});
			_skipButton.onClick.AddListener(delegate
			{
				OnClick_Skip();
			});
			base.gameObject.SetActive(value: false);
		}

		private void OnEnable()
		{
			Core.CampaignEnvironment.CampaignMessenger.Register(this);
		}

		private void OnDisable()
		{
			_notifyWindow.UnsubscribeFromClose();
			Core.CampaignEnvironment.CampaignMessenger?.Remove(this);
		}

		public void OnClick_Back()
		{
			Close();
		}

		public void OnClick_Skip()
		{
			_selectProcessor.Skip();
			Close();
		}

		public void OnCampaignFinished()
		{
			base.gameObject.SetActive(value: false);
		}

		public void HideWindow()
		{
			base.gameObject.SetActive(value: false);
		}

		public void ShowReward(IReward reward, bool skipButton, bool backButton, GameObject parentWindow, List<RewardWindowCardPrefab> rewardButtons, bool preselect = false)
		{
			if (!GameDataManager.Instance.Settings.HideTutorial && reward.RewardTypeCode == RewardTypeCode.Card && !GlobalScope.TutorialEventsProgressService.IsPassed("tutorial_event_bravator_cards"))
			{
				TutorialEventModel tutorialEvent = GlobalScope.GameDataManager.TutorialEvents.GetItem("tutorial_event_bravator_cards");
				_notifyWindow.SubscribeToClose(delegate
				{
					OnTutorialEventClosed(reward, skipButton, backButton, parentWindow, rewardButtons, preselect);
				});
				_notifyWindow.ShowTutorialEvent(tutorialEvent);
			}
			else
			{
				parentWindow.SetActive(value: false);
				IReward[] rewards = Core.CampaignEnvironment.CampaignService.Campaign.Rewards.ToArray();
				int currentRewardIndex = Array.IndexOf(rewards, reward);
				int nextIndex = currentRewardIndex + 1;
				int prevIndex = currentRewardIndex - 1;
				bool showPrevButton = prevIndex >= 0;
				bool showNextButton = nextIndex < rewards.Length;
				IReward rewardToOpenNext = GetRewardToOpenNext(currentRewardIndex, rewards);
				UnityAction selectCardAdditionalAction;
				if (rewardToOpenNext != null)
				{
					selectCardAdditionalAction = delegate
					{
						ShowReward(rewardToOpenNext, skipButton, backButton, parentWindow, rewardButtons, preselect);
					};
				}
				else
				{
					selectCardAdditionalAction = delegate
					{
						Close();
					};
				}
				ShowInner(reward, skipButton, backButton, parentWindow, preselect, showNextButton, showPrevButton, selectCardAdditionalAction, rewardButtons[currentRewardIndex]);
				if (showPrevButton)
				{
					_previousRewardButton.onClick.RemoveAllListeners();
					_previousRewardButton.onClick.AddListener(delegate
					{
						ShowReward(rewards[prevIndex], skipButton, backButton, parentWindow, rewardButtons, preselect);
					});
				}
				if (showNextButton)
				{
					_nextRewardButton.onClick.RemoveAllListeners();
					_nextRewardButton.onClick.AddListener(delegate
					{
						ShowReward(rewards[nextIndex], skipButton, backButton, parentWindow, rewardButtons, preselect);
					});
				}
				if (!string.IsNullOrEmpty(reward.RewardCode) && _rewardButton.CardIsSelected)
				{
					switch (reward.SelectMode)
					{
					case RewardCardSelectMode.SingleSelection:
						_items.First((SelectCardPrefab x) => x.Card.CardCode == reward.SelectedCardCode).Select();
						break;
					case RewardCardSelectMode.SingleBanning:
						_items.First((SelectCardPrefab x) => x.Card.CardCode != reward.SelectedCardCode).Select();
						break;
					}
				}
			}
		}

		private void OnTutorialEventClosed(IReward reward, bool skipButton, bool backButton, GameObject parentWindow, List<RewardWindowCardPrefab> rewardButtons, bool preSelect)
		{
			_notifyWindow.UnsubscribeFromClose();
			GlobalScope.TutorialEventsProgressService.Pass("tutorial_event_bravator_cards");
			ShowReward(reward, skipButton, backButton, parentWindow, rewardButtons, preSelect);
		}

		public void ShowWithParent(ICardSelectProcessor selectProcessor, bool skipButton, bool backButton, GameObject parentWindow, bool preselect = false)
		{
			parentWindow.SetActive(value: false);
			ShowInner(selectProcessor, skipButton, backButton, parentWindow, preselect, nextRewardButton: false, prevRewardButton: false, Close);
		}

		public void Show(ICardSelectProcessor selectProcessor, bool skipButton, bool backButton)
		{
			ShowInner(selectProcessor, skipButton, backButton, null);
		}

		private void ShowInner(ICardSelectProcessor selectProcessor, bool showSkipButton, bool backButton, GameObject parentWindow, bool preselect = false, bool nextRewardButton = false, bool prevRewardButton = false, UnityAction selectCardAdditionalAction = null, RewardWindowCardPrefab rewardButton = null)
		{
			_parentWindow = parentWindow;
			_selectProcessor = selectProcessor;
			_selectCardAdditionalAction = selectCardAdditionalAction;
			_rewardButton = rewardButton;
			GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
			_title.text = LocalizationDataManager.Translate(selectProcessor.CardSelectActionTranslation);
			foreach (SelectCardPrefab item in _items)
			{
				item.gameObject.SetActive(value: false);
				UnityEngine.Object.Destroy(item.gameObject);
			}
			_items.Clear();
			SelectableCard[] cardsToSelect = selectProcessor.CardsToSelect;
			foreach (SelectableCard selectableCard in cardsToSelect)
			{
				CardModel card = GameDataManager.Instance.Cards.GetItem(selectableCard.CardCode);
				SelectCardPrefab selectCard = UnityEngine.Object.Instantiate(_cardPrefab, _grid.transform);
				UnityAction selectAction = delegate
				{
					OnCardSelected(card.Code, selectableCard.CampaignCardId, selectCard, preselect);
				};
				UnityAction banAction = delegate
				{
					OnCardBanned(card.Code, selectableCard.CampaignCardId, selectCard);
				};
				UnityAction invokeAction = ((selectProcessor.SelectMode == RewardCardSelectMode.SingleBanning) ? banAction : selectAction);
				if (selectableCard.CampaignCardId.HasValue)
				{
					if (Core.MissionEnvironment.IsActive)
					{
						selectCard.Init(Core.MissionEnvironment.MissionDataManager.MissionCards[selectableCard.CampaignCardId.Value], selectProcessor.SelectMode, invokeAction, selectableCard.Recommendation, selectableCard.ShowUpgradeDraft);
					}
					else
					{
						selectCard.Init(Core.CampaignEnvironment.CampaignService.Campaign.Cards[selectableCard.CampaignCardId.Value], selectProcessor.SelectMode, invokeAction, selectableCard.Recommendation, selectableCard.ShowUpgradeDraft);
					}
				}
				else
				{
					selectCard.Init(card, invokeAction, selectableCard.Recommendation, selectableCard.ShowUpgradeDraft);
				}
				_items.Add(selectCard);
			}
			if (showSkipButton)
			{
				string nextButtonText = LocalizationDataManager.Translate("Skip");
				if (selectProcessor.SkipCorruptionPrice != 0)
				{
					nextButtonText += $" ({selectProcessor.SkipCorruptionPrice:+#;-#;0}{GameDataManager.Instance.UiSettings.RedCorruptionIcon.ToSpriteName()})";
				}
				_skipButtonText.text = nextButtonText;
			}
			base.gameObject.SetActive(value: true);
			_backButton.gameObject.SetActive(backButton);
			_skipButton.transform.parent.gameObject.SetActive(showSkipButton);
			_nextRewardButton.gameObject.SetActive(nextRewardButton);
			_previousRewardButton.gameObject.SetActive(prevRewardButton);
		}

		private void OnCardSelected(string cardCode, Guid? campaignCardId, SelectCardPrefab selectCard, bool preselect)
		{
			foreach (SelectCardPrefab item in _items)
			{
				if (item.Card.Id != selectCard.Card.Id)
				{
					item.Deselect();
				}
				else
				{
					item.Select();
				}
			}
			if (preselect)
			{
				_selectProcessor.PreSelectCard(cardCode, campaignCardId);
			}
			else
			{
				_selectProcessor.GetReward(cardCode, campaignCardId);
			}
			if (_rewardButton != null)
			{
				_rewardButton.ShowSelectedReward();
			}
			if (_selectCardAdditionalAction != null)
			{
				_selectCardAdditionalAction();
			}
			else if (!preselect)
			{
				Close();
			}
		}

		private void OnCardBanned(string cardCode, Guid? campaignCardId, SelectCardPrefab selectCard)
		{
			CardPrefab notSelectedCard = _items.First((SelectCardPrefab x) => selectCard.Card.Id != x.Card.Id).Card;
			foreach (SelectCardPrefab item in _items)
			{
				if (item.Card.Id != selectCard.Card.Id)
				{
					item.Deselect();
				}
				else
				{
					item.Select();
				}
			}
			_selectProcessor.PreSelectCard(notSelectedCard.CardCode, notSelectedCard.Id);
			if (_rewardButton != null)
			{
				_rewardButton.ShowSelectedReward();
			}
		}

		private static IReward GetRewardToOpenNext(int currentRewardIndex, IReward[] rewards)
		{
			IReward result = null;
			if (!Core.CampaignEnvironment.CampaignService.Campaign.Rewards.All((IReward x) => x.RewardIsSelected))
			{
				for (int i = currentRewardIndex + 1; i < rewards.Length; i++)
				{
					if (!rewards[i].RewardIsSelected)
					{
						result = rewards[i];
						break;
					}
				}
				if (result == null)
				{
					for (int j = 0; j < currentRewardIndex; j++)
					{
						if (!rewards[j].RewardIsSelected)
						{
							result = rewards[j];
							break;
						}
					}
				}
			}
			return result;
		}

		private void Close()
		{
			base.gameObject.SetActive(value: false);
			UpgradeCardPreviewPrefab.Instance.HideUpgradePreviewCard();
			GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
			if (_parentWindow != null)
			{
				_parentWindow.SetActive(value: true);
				_parentWindow = null;
			}
		}
	}
}
