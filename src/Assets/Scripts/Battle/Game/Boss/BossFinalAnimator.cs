/*
 * Drives the final boss's scripted sequences: the intro, the switch from the castle phase to the
 * walk phase, and walks along a path. Each sequence is a coroutine that moves and zooms the player
 * camera and then fires an Animator trigger. Animation events relayed by BossFinalEventComponent
 * call back in to run each sequence's closing half. The flags and the pending _walkingLocations
 * record what is running, so SkipAnimation can jump each sequence to its end state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.Domain.Units.BossFinal;
using Bravator.Core.GameData;
using SceneMain;
using Utils;
using Utils.Camera;
using UnityEngine;

public class BossFinalAnimator : BaseBossAnimator
{
    [SerializeField] private RuntimeAnimatorController _walkPhaseAnimatorController;
    [SerializeField] private GameObject _destroyedCastlePrefab;
    private GameObject _destroyedCastle;
    /// <summary>
    /// Points still to walk; PrepareToWalk fills this set, and it is cleared when a walk finishes
    /// or is skipped, so a non-empty set means a walk is pending.
    /// </summary>
    private HashSet<Point> _walkingLocations;
    private BossFinalPrefab2D _prefab2D;
    private bool _phaseIsChanging;
    private bool _introOnProcessing;

    public override void Init(SceneMain.Prefabs.Units.Unit2dPrefabs.BaseUnitPrefabWithRegularAnimator2D boss)
    {
        base.Init(boss);
        _prefab2D = (BossFinalPrefab2D)boss;
    }

    public void Cast()
    {
        SetTrigger("Cast");
    }
    
    /// <summary>
    /// Besides the base handling, every finished sequence refreshes the cast bar on the boss
    /// prefab.
    /// </summary>
    protected override void FinishAnimation()
    {
        base.FinishAnimation();
        _prefab2D.UpdateCastBarView();
    }

    protected override void SkipAnimation(object sender, EventArgs e)
    {
        base.SkipAnimation(sender, e);

        if (_introOnProcessing)
        {
            SetTrigger("Awake");
            _introOnProcessing = false;
        }

        if (_phaseIsChanging)
        {
            SkipChangePhaseAnimation();
        }
        
        if (_walkingLocations != null && _walkingLocations.Count > 0)
        {
            SkipWalkingAnimation();
        }
    }

    private void SkipChangePhaseAnimation()
    {
        _prefab2D.FinishChangingPhase();
        ChangeAnimationController(_walkPhaseAnimatorController);
        SetTrigger("SkipIntro");
        TryCreateBossDestroyedCastle();
        _phaseIsChanging = false;
    }

    /// <summary>
    /// Jumps the unit straight to the last element of the set, then clears the set so the Count
    /// check in SkipAnimation no longer matches.
    /// </summary>
    private void SkipWalkingAnimation()
    {
        if (!_walkingLocations.Any())
        {
            return;
        }
        
        var bossUnit = _prefab2D.Unit;
        
        bossUnit.Teleport(_walkingLocations.Last().ToV2());
        _walkingLocations.Clear();

        SetTrigger("SkipWalking");
        
        bossUnit.EndWalk();
    }

    public void ShowIntro()
    {
        _introOnProcessing = true;
        PlayAnimation(StartIntro());
    }

    public void FinishIntro()
    {
        if (AnimationOnProcessing)
        {
            PlayAnimation(EndIntro());
        }
    }

    /// <summary>
    /// First half of the intro: the camera flies to the boss and zooms to the minimum orthographic
    /// size before the Awake trigger fires.
    /// </summary>
    private IEnumerator StartIntro()
    {
        var playerCamera = MainController.Instance.Camera2DController.Camera;

        yield return playerCamera.MoveBySpeed(transform.position, GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);
        yield return playerCamera.Zoom(GameDataManager.Instance.Settings.MinOrthographicSize, GameDataManager.Instance.UiSettings.CameraZoomAnimationTime);

        SetTrigger("Awake");
    }

    /// <summary>
    /// Returns the camera to the stored StartAnimationPlayerCameraZoom and
    /// StartAnimationPlayerCameraPos, then ends the sequence; both the intro and the walk-phase
    /// intro use it.
    /// </summary>
    private IEnumerator EndIntro()
    {
        var playerCamera = MainController.Instance.Camera2DController.Camera;

        yield return playerCamera.Zoom(StartAnimationPlayerCameraZoom, GameDataManager.Instance.UiSettings.CameraZoomAnimationTime);
        yield return playerCamera.MoveBySpeed(StartAnimationPlayerCameraPos, GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);

        FinishAnimation();
    }

    public void StartChangePhase()
    {
        _phaseIsChanging = true;
        PlayAnimation(EndCastlePhase());
    }

    /// <summary>
    /// Reached through BossFinalEventComponent: marks the phase change on the prefab, places the
    /// destroyed castle and starts the walk-phase intro; _phaseIsChanging stays set until
    /// FinishWalkPhaseIntro.
    /// </summary>
    public void FinishChangePhase()
    {
        _prefab2D.FinishChangingPhase();
        TryCreateBossDestroyedCastle();

        PlayAnimation(StartWalkPhase());
    }

    public void FinishWalkPhaseIntro()
    {
        _phaseIsChanging = false;
        PlayAnimation(EndIntro());
    }

    private IEnumerator EndCastlePhase()
    {
        var playerCamera = MainController.Instance.Camera2DController.Camera;
        
        yield return playerCamera.MoveBySpeed(transform.position, GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);
        yield return playerCamera.Zoom(GameDataManager.Instance.Settings.MinOrthographicSize, GameDataManager.Instance.UiSettings.CameraZoomAnimationTime);
        
        SetTrigger("ChangePhase");
    }
    
    private IEnumerator StartWalkPhase()
    {
        var playerCamera = MainController.Instance.Camera2DController.Camera;
        
        yield return playerCamera.MoveBySpeed(transform.position, GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);
        // Yields once to the end of the frame before swapping the animator controller and firing
        // StartWalkPhase on the new one.
        yield return new WaitForEndOfFrame();

        ChangeAnimationController(_walkPhaseAnimatorController);
        SetTrigger("StartWalkPhase");
    }
    
    /// <summary>
    /// Places the castle at the boss spawn corner converted to a map point, under the boss
    /// container; the null check keeps the normal and skip paths from creating it twice.
    /// </summary>
    private void TryCreateBossDestroyedCastle()
    {
        if (_destroyedCastle != null)
        {
            return;
        }

        _destroyedCastle = Instantiate(_destroyedCastlePrefab, MainController.Instance.BravatorContainer.BossStuffContainer);
        _destroyedCastle.transform.position = Core.MissionEnvironment.BossService.SpawnCorner
            .ConvertToMapPoint(0f);
    }

    public void StartWalk()
    {
        PlayAnimation(WalkAnimation());
    }

    /// <summary>
    /// Stores the caller's set itself rather than a copy, so clearing it at the end of the walk
    /// also clears the caller's set.
    /// </summary>
    internal void PrepareToWalk(HashSet<Point> path)
    {
        _walkingLocations = path;
        PlayAnimation(PrepareToWalkAnimation());
    }

    private IEnumerator PrepareToWalkAnimation()
    {
        var playerCamera = MainController.Instance.Camera2DController.Camera;

        yield return playerCamera.MoveBySpeed(transform.position, GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);
        yield return playerCamera.Zoom(GameDataManager.Instance.Settings.MinOrthographicSize, GameDataManager.Instance.UiSettings.CameraZoomAnimationTime);
        SetTrigger("Walk");
    }

    private IEnumerator WalkAnimation()
    {
        var playerCamera = MainController.Instance.Camera2DController.Camera;
        
        // A snapshot array is iterated, so clearing the set during the walk does not break the
        // loop.
        foreach (var location in _walkingLocations.ToArray())
        {
            yield return UnitMovementAnimation(location);
        }
        
        _walkingLocations.Clear();
        _prefab2D.EndWalk();

        // The camera is restored only when the boss stopped somewhere other than map point (0, 0);
        // otherwise it stays on the boss.
        if (_prefab2D.Location != new Point(0, 0))
        {
            yield return playerCamera.Zoom(StartAnimationPlayerCameraZoom,
                GameDataManager.Instance.UiSettings.CameraZoomAnimationTime);
            yield return playerCamera.MoveBySpeed(StartAnimationPlayerCameraPos,
                GameDataManager.Instance.UiSettings.CameraFlyAnimationSpeed);
        }

        FinishAnimation();
    }
    
    /// <summary>
    /// Teleports the unit each frame along the line from its current position to location over
    /// PathStepTime seconds, keeping the camera on it. With PathStepTime 0.5 and 0.02-second
    /// frames, the fraction runs 0, 0.04, 0.08 and so on for 25 frames, and the loop ends before a
    /// lerp at exactly 1.
    /// </summary>
    private IEnumerator UnitMovementAnimation(Point location)
    {
        var playerCamera = MainController.Instance.Camera2DController.Camera;

        var startWalkPos = _prefab2D.Unit.Position;
        var endWalkPos = location.ToV2();
        var timer = _prefab2D.Unit.PathStepTime;
        float t = 0;
            
        while (t < timer)
        {
            var currentPosition = Vector2.Lerp(startWalkPos, endWalkPos, t / timer);
            _prefab2D.Unit.Teleport(currentPosition);

            yield return playerCamera.MoveByTime(_prefab2D.transform.position, 0);
                
            var deltaTime = Time.deltaTime;
            t += deltaTime;
                
            yield return new WaitForSeconds(deltaTime);
        }
    }
}
