/*
 * Runs a regular boss's arrival sequence: a marker on the reserved corner, the boss hiding, and a
 * camera tour of the marker before returning to the player. PreparingAnimation either plays the
 * spawn place's intro or flies the camera to the boss and fires Hiding. The hide animation's event
 * calls TryHided, which hides the boss image and plays the tour, and a timer in Update calls
 * TryHided itself if that event is late. SkipAnimation jumps to the hidden state without the tour.
 */
using System.Collections;
using Bravator.Core.Common;
using Bravator.Core.GameData;
using UnityEngine;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData.Enums;
using SceneMain;
using Utils;
using Utils.Camera;

public class RegularBossAnimator : BaseBossAnimator, IMissionEventConsumer<WinEventArgs>
{
	private bool _haveHidingProtection;
	private float _useHideProtectionTime;
	
	protected BossLocationBlockedPrefab BossPreparingPlacePrefab;

	public override void Init(SceneMain.Prefabs.Units.Unit2dPrefabs.BaseUnitPrefabWithRegularAnimator2D boss)
	{
		base.Init(boss);
		// Both subscriptions stay active until the first OnSpawnBoss event reaches Consume, which
		// drops them.
		Core.MissionEnvironment.MissionMessenger.OnBossCornerReserve += BossCornerReserved;
		Core.MissionEnvironment.MissionMessenger.Register<WinEventArgs>(MissionEvent.OnSpawnBoss, this);
	}

	public void Update()
	{
		TryUseHideProtection();
	}

	public void Consume(WinEventArgs eventArgs)
	{
		Core.MissionEnvironment.MissionMessenger.OnBossCornerReserve -= BossCornerReserved;
		Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.OnSpawnBoss, this);
	}

	/// <summary>
	/// The marker is created once, from the prefab named by the boss model, as a child of this
	/// object; later reservations only move and show it.
	/// </summary>
	public void BossCornerReserved(Corner corner)
	{
		if (BossPreparingPlacePrefab == null)
		{
			var prefab = PrefabBundleLoader.GetPrefab<BossLocationBlockedPrefab>(Core.MissionEnvironment.BossService.BossModel.PreparingBlockedLocationPrefabName);
			BossPreparingPlacePrefab = Instantiate(prefab, transform);
		}

		BossPreparingPlacePrefab.transform.position = corner.ConvertToMapPoint(0f);
		BossPreparingPlacePrefab.Show();
	}

	/// <summary>
	/// Expects BossCornerReserved to have created the marker; before hiding, the marker is moved
	/// onto the boss.
	/// </summary>
	public void TryHidePreparingPlacePrefab()
	{
		if (!BossPreparingPlacePrefab.gameObject.activeSelf)
		{
			return;
		}

		BossPreparingPlacePrefab.transform.position = Prefab2D.transform.position;
		BossPreparingPlacePrefab.Hide();
	}

	protected override void SkipAnimation(object sender, System.EventArgs e)
	{
		base.SkipAnimation(sender, e);
		
		// Ends the spawn place intro if it is showing, then hides the boss directly, without the
		// camera tour.
		var spawnPrefab = MainController.Instance.BravatorController.BossSpawnPlace;
		if (spawnPrefab != null && spawnPrefab.gameObject.activeSelf)
		{
			spawnPrefab.EndIntro();
		}

		HideBoss();
	}

	private IEnumerator ShowBossPreparingPlaceAndBackToPlayer()
	{
		var playerCamera = MainController.Instance.Camera2DController.Camera;
		yield return playerCamera.MoveBySpeed(BossPreparingPlacePrefab.transform.position, GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);
		yield return playerCamera.Zoom(StartAnimationPlayerCameraZoom, GameDataManager.Instance.UiSettings.CameraZoomAnimationTime);
		yield return playerCamera.MoveBySpeed(StartAnimationPlayerCameraPos, GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);

		FinishAnimation();
	}

	public void PreparingAnimation()
	{
		var playerCamera = MainController.Instance.Camera2DController.Camera;

		var spawnPrefab = MainController.Instance.BravatorController.BossSpawnPlace;
		var hasSpawnPrefab = spawnPrefab != null && spawnPrefab.gameObject.activeSelf;
		
		// When the spawn place is shown, the boss image starts hidden and the spawn place plays
		// the intro; otherwise the image stays visible for the hiding animation.
		Prefab2D.Image.gameObject.SetActive(!hasSpawnPrefab);
		
		if (hasSpawnPrefab)
		{
			spawnPrefab.Init(this);
			Debug.LogWarning($"PlayAnimation: spawnPrefab.ShowIntro()");
			PlayAnimation(spawnPrefab.ShowIntro());
			return;
		}
		
		StartHideFreezeProtection();
		Debug.LogWarning($"PlayAnimation: HideBoss(playerCamera)");
		PlayAnimation(HideBoss(playerCamera));
	}

	private IEnumerator HideBoss(Camera playerCamera)
	{
		yield return playerCamera.MoveBySpeed(transform.position, GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);
		Debug.LogWarning("HideBoss (IEnumerator) | Set trigger: Hiding, canInterrupt: false ");
		// Passes false, which is logged as canInterrupt: false; HideBoss later calls
		// EnableInterruptTrigger.
		SetTrigger("Hiding", false);
	}

	public virtual void TryHided()
	{
		// A hidden image means the boss is already hidden, so calls from both the event and the
		// protection timer play the tour only once.
		if (!Prefab2D.Image.gameObject.activeSelf)
		{
			return;
		}
		
		HideBoss();
		Debug.LogWarning($"PlayAnimation: ShowBossPreparingPlaceAndBackToPlayer() | TryHided call");
		PlayAnimation(ShowBossPreparingPlaceAndBackToPlayer());
	}

	private void HideBoss()
	{
		// Clearing the protection flag here stops Update from calling TryHided again.
		DeactivateFreezeProtection();
		EnableInterruptTrigger();
		Prefab2D.Image.gameObject.SetActive(false);
	}

	public void IntroEnded()
	{
		if (AnimationOnProcessing)
		{
			Debug.LogWarning($"PlayAnimation: ShowBossPreparingPlaceAndBackToPlayer() | IntroEnded call");
			PlayAnimation(ShowBossPreparingPlaceAndBackToPlayer());
		}
	}

	#region CheckBrakeBoss2d

	/// <summary>
	/// Arms a countdown of BossBugProtectionDelayTime seconds: with 2 seconds, TryHided is forced
	/// on the first Update after about 2 seconds of frames, unless the hide event hid the boss
	/// first.
	/// </summary>
	private void StartHideFreezeProtection()
	{
		Debug.LogWarning($"Start hide protection!");
		_haveHidingProtection = true;
		_useHideProtectionTime = GameDataManager.Instance.Settings.BossBugProtectionDelayTime;
	}
	
	private void UseHideFreezeProtection()
	{
		Debug.LogWarning($"Use hide protection!");
		TryHided();
	}
	
	private void DeactivateFreezeProtection()
	{
		Debug.LogWarning($"call DeactivateFreezeProtection");
		_haveHidingProtection = false;
	}

	private void TryUseHideProtection()
	{
		if (!_haveHidingProtection)
		{
			return;
		}

		if (_useHideProtectionTime <= 0)
		{
			UseHideFreezeProtection();
			return;
		}

		_useHideProtectionTime -= Time.deltaTime;
	}
	#endregion
}
