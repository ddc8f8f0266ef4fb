/*
 * Shows the end-of-campaign result as an encyclopedia state. Init stores the shared return and
 * continue buttons, sends a positive score through SteamScoreIntegration, swaps which button is
 * visible and fills the page from the CampaignResult. ShowResult draws the boss or loss image, the
 * faction title with the victory or loss word, three statistic rows, faction experience progress,
 * the score and the rank. Paging and filter calls throw NotSupportedException. The continue
 * button's listener is added in ShowContent and removed in HideContent and OnDisable; a click
 * either opens the unsealed cards window or returns to the menu.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using SceneMain;
using SceneMain.Containers;
using SceneMain.Prefabs;
using SceneMain.Windows;
using SceneMain.Windows.ObjectInfo;
using SteamIntegration;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using Enums;

namespace SceneEncyclopedia
{
	public class CampaignResultPagesPrefab : MonoBehaviour, IEncyclopediaState
	{
		[SerializeField]
		private Image _victoryImage;
		[SerializeField]
		private TextMeshProUGUI _victoryTitle;
		[SerializeField]
		private TextMeshProUGUI _statisticsTitle;
		[SerializeField]
		private FractionExperienceProgressBarPrefab _fractionProgressBar;
		[SerializeField]
		private Transform _activeStatisticsContainer;
		[SerializeField]
		private StatisticsTitleValuePairPrefab _statisticsTitleValuePairPrefab;

		[SerializeField]
		private GameObject _scoreContainer;
		[SerializeField]
		private TextMeshProUGUI _scoreText;

		[SerializeField]
		private GameObject _rankContainer;
		[SerializeField]
		private TextMeshProUGUI _rankText;

		/// <summary>
		/// Pool of statistic rows, created in Awake and rebuilt by UpdateStatistics on every Init.
		/// </summary>
		private ObjectContainer<StatisticsTitleValuePairPrefab> _statisticsPrefabsContainer;
		private Button _returnButton;
		private Button _continueButton;
		/// <summary>
		/// Kept from the last result so the continue click can decide between the unsealed cards
		/// window and the menu.
		/// </summary>
		private HashSet<string> _unsealedCards;
		/// <summary>
		/// Created on the first Init and reused by later Init calls on the same object.
		/// </summary>
		private SteamScoreIntegration _steamScoreIntegration;

		public EncyclopediaModeType Type => EncyclopediaModeType.CampaignResult;

		public List<EncyclopediaGroup> ActiveGroups => null;

		public EncyclopediaFilterType[] ActiveFilterTypes => null;

		public EncyclopediaBookmarkMode StoryBookmarkMode => EncyclopediaBookmarkMode.Disabled;

		public EncyclopediaBookmarkMode ElementsBookmarkMode => EncyclopediaBookmarkMode.Disabled;

		public string LeftPageCountText => string.Empty;

		public string RightPageCountText => string.Empty;

		public bool ShowPageUp => false;

		public bool ShowPageDown => false;

		public bool InactiveFilterSupported => true;

		private void Awake()
		{
			_statisticsPrefabsContainer = new ObjectContainer<StatisticsTitleValuePairPrefab>();
		}

		public IEncyclopediaState Init(Button returnButton, Button continueButton, CampaignResult result)
		{
			_returnButton = returnButton;
			_continueButton = continueButton;

			if (_steamScoreIntegration == null)
			{
				_steamScoreIntegration = new SteamScoreIntegration();
			}

			// Only a score above zero is sent. ShowResult uses the same test to show the score
			// container, so a score of 0 is neither submitted nor displayed.
			if (result.Score > 0)
			{
				FactionCode fractionCode = result.FractionCode.ToFactionCode();
				Debug.Log($"Sending score {result.Score} to faction {fractionCode}");

				_steamScoreIntegration.SendScore(fractionCode, result.Score);
			}

			// ShowContent activates the object before ShowResult runs. If the object was inactive,
			// Unity runs Awake on activation, which creates the statistics pool that
			// UpdateStatistics needs.
			ShowContent();

			ShowResult(result);

			return this;
		}
		private void ShowContent()
		{
			gameObject.SetActive(true);
			_returnButton.gameObject.SetActive(false);
			_continueButton.gameObject.SetActive(true);

			// Paired with RemoveListener in HideContent and OnDisable.
			_continueButton.onClick.AddListener(ContinueButtonOnClick);
		}

		/// <summary>
		/// Reverses ShowContent: the return button comes back and the continue button is hidden and
		/// loses its handler.
		/// </summary>
		public void HideContent()
		{
			gameObject.SetActive(false);
			_returnButton.gameObject.SetActive(true);
			_continueButton.gameObject.SetActive(false);

			_continueButton.onClick.RemoveListener(ContinueButtonOnClick);
		}

		public void PageUp()
		{
			throw new NotSupportedException();
		}

		public void PageDown()
		{
			throw new NotSupportedException();
		}

		public void FilterToggleChanged(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Goes to the menu, the same target as a continue click when no cards were unsealed.
		/// </summary>
		public void Back()
		{
			SceneStateController.Instance.ChangeScene(SceneState.Menu, true);
		}

		/// <summary>
		/// Left empty because Init draws the whole result at once.
		/// </summary>
		public void UpdateContent(int doublePageIndex)
		{
		}

		private void ShowResult(CampaignResult campaignResult)
		{
			_unsealedCards = campaignResult.UnsealedCardsDuringCampaign;

			_fractionProgressBar.gameObject.SetActive(false);
			_statisticsTitle.text = LocalizationDataManager.Translate("Statistic_Title");

			UpdateVictoryImage(campaignResult);
			UpdateVictoryTitle(campaignResult);
			UpdateStatistics(campaignResult.CampaignStatistic);

			_fractionProgressBar.ShowProgress(campaignResult.StartExp, campaignResult.EndExp, campaignResult.FractionCode);

			// The score text is set even while its container is hidden.
			_scoreContainer.SetActive(campaignResult.Score > 0);
			_scoreText.text = campaignResult.Score.ToString();

			// The rank is shown only for a non-null, non-empty string; a null rank hides the
			// container.
			_rankContainer.SetActive(!string.IsNullOrEmpty(campaignResult.Rank));
			_rankText.text = campaignResult.Rank;
		}


		private void UpdateVictoryImage(CampaignResult campaignResult)
		{
			string victoryImagePath;

			// A win takes the image path from the boss entry keyed by CampaignResultBossCode. A
			// loss uses the single path in the UI settings.
			if (campaignResult.IsWin)
				victoryImagePath = GlobalScope.GameDataManager.BravatorBosses.GetItem(campaignResult.CampaignResultBossCode).CampaignResultImage;
			else
				victoryImagePath = GlobalScope.GameDataManager.UiSettings.LoseCampaignCardImagePath;

			_victoryImage.sprite = AssetBundleLoader.GetSprite(victoryImagePath, false);
		}

		private void UpdateVictoryTitle(CampaignResult campaignResult)
		{
			// The faction name and the finish word are translated separately and joined with a
			// space: the translated faction title, then the translated "Victory" or "Lose".
			string fractionName = LocalizationDataManager.Translate(GlobalScope.GameDataManager.Fractions[campaignResult.FractionCode].TitleKey);
			string finishState = campaignResult.IsWin ? LocalizationDataManager.Translate("Victory") : LocalizationDataManager.Translate("Lose");

			_victoryTitle.text = $"{fractionName} {finishState}";
		}

		private void UpdateStatistics(CampaignStatistic campaignStatistics)
		{
			// The pool is cleared first, then three rows are added in fixed order: bravators
			// banished, cards played, vaults unlocked.
			_statisticsPrefabsContainer.Clear();

			CreateStatisticEntry("Statistic_BravatorBanished", campaignStatistics.BravatorKilled);
			CreateStatisticEntry("Statistic_CardsPlayed", campaignStatistics.CardsPlayedByPlayer);
			CreateStatisticEntry("Statistic_VaultsUnlocked", campaignStatistics.VaultsOpened);
		}

		private void CreateStatisticEntry(string titleTranslationKey, int value)
		{
			// The factory lambda is handed to the pool, which uses it to instantiate a copy of the
			// serialized row template when it needs a new row; the row is placed under the active
			// statistics container.
			StatisticsTitleValuePairPrefab prefab = _statisticsPrefabsContainer.ActivateItem(
				() => Instantiate(_statisticsTitleValuePairPrefab),
				_activeStatisticsContainer);

			string title = LocalizationDataManager.Translate(titleTranslationKey);
			prefab.Init(title, value.ToString());
		}

		private void ContinueButtonOnClick()
		{
			// A null or empty set goes straight to the menu. Otherwise the window receives the
			// cards and no scene change happens here.
			if (_unsealedCards != null && _unsealedCards.Count > 0)
				CampaignUnsealedCardsWindow.Instance.ShowWindow(_unsealedCards);
			else
				SceneStateController.Instance.ChangeScene(SceneState.Menu, true);
		}

		/// <summary>
		/// Disabling the object without HideContent would otherwise leave this handler on the
		/// shared continue button.
		/// </summary>
		private void OnDisable()
		{
			_continueButton.onClick.RemoveListener(ContinueButtonOnClick);
		}
	}
}
