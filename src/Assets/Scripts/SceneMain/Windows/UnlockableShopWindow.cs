/*
 * Window for the unlockable shop, shown from the level selector and otherwise hidden. Show first
 * plays a one-time tutorial event through the notify window, and its close marks the tutorial
 * passed and continues. ShowInner fills reused cells from the shop's products and picks a
 * background from the highest reward type. It then notifies the campaign messenger and blocks
 * input. Continue grants every product's reward and closes. Return only closes. Close refreshes
 * the level selector and removes the blocker.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using static Bravator.Core.Domain.Environments.CampaignScope;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using SceneMain;
using SceneMain.Messengers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnlockableShopWindow : MonoBehaviour
{
	public static UnlockableShopWindow Instance { get; private set; }

	private UnlockableShop _shop;
	private readonly List<UnlockableShopCellPrefab> _cells = new();

	[SerializeField] private TextMeshProUGUI _descriptionText;
	[SerializeField] private Transform _cellContainer;
	[SerializeField] private Button _returnButton;
	[SerializeField] private Button _continueButton;
	[SerializeField] private UnlockableShopCellPrefab _cellPrefabPrefab;
	[SerializeField] private Image _shopBackImage;
	[SerializeField] private SceneMain.Windows.NotifyWindow _notifyWindow;

	public void Awake()
	{
		// Each Awake overwrites Instance, so the last window to awake is the one exposed.
		Instance = this;
		_returnButton.onClick.AddListener(Close);
		_continueButton.onClick.AddListener(() => { foreach (var product in _shop.Products.Values) product.Reward.GetReward(); Close(); });
		// Starts hidden; Show or ShowInner activates it.
		gameObject.SetActive(false);
	}

	public void Show()
	{
		if (!GameDataManager.Instance.Settings.HideTutorial && !GlobalScope.TutorialEventsProgressService.IsPassed("tutorial_event_corruption"))
		{
			var tutorialEventModel = GlobalScope.GameDataManager.TutorialEvents.GetItem("tutorial_event_corruption");
			_notifyWindow.SubscribeToClose(OnTutorialEventClosed);
			_notifyWindow.ShowTutorialEvent(tutorialEventModel);
			return;
		}
		
		ShowInner();
	}

	private void ShowInner()
	{
		_shop = UnlockableShopService.Instance.Shop;
		_descriptionText.text = LocalizationDataManager.Translate(_shop.ShopModel.DescriptionTranslation);
		CreateCells(_shop);
		gameObject.SetActive(true);

		// Max compares the enum's underlying values, and throws on an empty sequence, so the shop
		// needs at least one product.
		var rewardType = _shop.Products.Values.Max(x => x.Reward.RewardTypeCode);
		_shopBackImage.sprite = UiConstants.GetShopBackImageByRewardType(rewardType);
		// The back image is enabled only for the four listed reward types, even though a sprite is
		// assigned for any type.
		_shopBackImage.enabled = rewardType == RewardTypeCode.BlackCard ||
		                         rewardType == RewardTypeCode.Corrupter || rewardType == RewardTypeCode.Catalyst ||
		                         rewardType == RewardTypeCode.Parasite;

		CampaignMessenger.ShopOpened();
		GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
		UpdateView();
	}

	public void UpdateView()
	{
		// Once any product has a selected card, return is hidden and only continue, which grants
		// the rewards, stays available.
		var noAction = _shop.Products.Values.Any(x => !string.IsNullOrEmpty(x.Reward.SelectedCardCode));
		_returnButton.gameObject.SetActive(!noAction);
		_continueButton.gameObject.SetActive(noAction);
	}

	public void Close()
	{
		SelectMenu.LevelSelector.Instance.UpdateView();
		GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
		gameObject.SetActive(false);
	}

	private void CreateCells(UnlockableShop shop)
	{
		var index = 0;
		foreach (var product in shop.Products.Values)
		{
			// Cells are reused by index and created only when missing. With 5 existing cells and 3
			// products, cells 0 to 2 are re-initialized and cells 3 and 4 are hidden.
			if (_cells.Count < index + 1)
			{
				var renderer = Instantiate(_cellPrefabPrefab, _cellContainer);
				renderer.Init(product);
				_cells.Add(renderer);
			}
			else
			{
				_cells[index].gameObject.SetActive(true);
				_cells[index].Init(product);
			}

			index++;
		}

		for (var i = index; i < _cells.Count; i++)
			_cells[i].gameObject.SetActive(false);
	}

	private void OnTutorialEventClosed()
	{
		_notifyWindow.UnsubscribeFromClose();
		GlobalScope.TutorialEventsProgressService.Pass("tutorial_event_corruption");
		ShowInner();
	}

	private void OnDisable()
	{
		// Drops the close callback whenever this window is disabled, so the notify window keeps no
		// handler into it.
		_notifyWindow.UnsubscribeFromClose();
	}
}
