/*
 * Runs the boss spawn intro: Init lights the spawn area in the fog, ShowIntro flies the camera
 * here, zooms to the minimum orthographic size and starts the spawn animation, and FinishIntro
 * zooms back out to the maximum size and then calls EndIntro. EndIntro removes the light source,
 * tells the boss animator the intro is over and hides this object. Init must run first, because
 * EndIntro relies on both fields it sets.
 */
using System.Collections;
using Core;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.GameData.Enums;
using UnityEngine;
using Utils;
using Utils.Camera;

public class BossSpawnPlacePrefab : MonoBehaviour
{
    [SerializeField] private BossSpawnPlaceAnimator _spawnAnimator;
    private LightSource _bossSpawnLightSource;
    private RegularBossAnimator _bossAnimator;

    public void Init(RegularBossAnimator bossAnimator)
    {
        _bossAnimator = bossAnimator;
        // The light source sits at this object's map point, reaches as far as the boss unit's
        // VisibilityRange and spreads to the locations connected to the spawn corner.
        var position = Map2DHelper.Convert2DPositionToPoint(transform.position);
        var radius = MissionEnvironment.BossService.BossUnit.GetAttributeValue<int>(AttributeEnum.VisibilityRange);
        var neighbors = MissionEnvironment.BossService.SpawnCorner.GetConnectedLocation();
        _bossSpawnLightSource = new LightSource(radius, position, neighbors);
        MissionEnvironment.FogService.TryAddDynamicLightSource(_bossSpawnLightSource);
    }

    public IEnumerator ShowIntro()
    {
        var playerCamera = SceneMain.MainController.Instance.Camera2DController.Camera;
        yield return playerCamera.MoveBySpeed(transform.position, Bravator.Core.GameData.GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);
        yield return playerCamera.Zoom(Bravator.Core.GameData.GameDataManager.Instance.Settings.MinOrthographicSize, Bravator.Core.GameData.GameDataManager.Instance.UiSettings.CameraZoomAnimationTime);
        _spawnAnimator.SetTrigger("StartIntro", true);
    }

    public void FinishIntro()
    {
        // StartCoroutine needs this GameObject to be active.
        StartCoroutine(FinishIntroAnimation());
    }

    public void EndIntro()
    {
        MissionEnvironment.FogService.TryRemoveDynamicLightSource(_bossSpawnLightSource);
        _bossAnimator.IntroEnded();
        gameObject.SetActive(false);
    }

    private IEnumerator FinishIntroAnimation()
    {
        yield return SceneMain.MainController.Instance.Camera2DController.Camera.Zoom(Bravator.Core.GameData.GameDataManager.Instance.Settings.MaxOrthographicSize, Bravator.Core.GameData.GameDataManager.Instance.UiSettings.CameraZoomAnimationTime);
        EndIntro();
    }
}
