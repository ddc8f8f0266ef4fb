/*
 * Mirrors the final boss unit in the scene. Init binds the prefab to a BossFinalUnit, after which
 * the unit's state, portal, curse and walk events drive the animator, and day and night messages
 * refresh the cast bar. The cached CurrentState decides which of two GameObject groups is visible:
 * the castle group while the state is Inactive or WaitForWait, and the unit group in any other
 * state. EndWalk and FinishChangingPhase are public entry points that report back to the unit, and
 * OnDestroy detaches the handlers it subscribed to the unit and the mission messenger.
 */
using System;
using Global;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.Domain.Units.BossFinal;
using SceneMain.Helpers;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class BossFinalPrefab2D : BaseBossPrefab2D<BossFinalStateCode, BossFinalAnimator>
{
    [SerializeField] private GameObject _castlePhaseStuff;
    [SerializeField] private GameObject _unitPhaseStuff;

    private BossFinalUnit _unit;

    public BossFinalUnit Unit => _unit;
    
    /// <summary>
    /// True only for Inactive and WaitForWait; UpdateView uses it to switch between the castle and
    /// unit object groups.
    /// </summary>
    public bool UnitInCastlePhase => CurrentState == BossFinalStateCode.Inactive
                                    || CurrentState == BossFinalStateCode.WaitForWait;

    public override void Init(IUnit entity)
    {
        base.Init(entity);
        // The cast throws if Init is given any unit other than a BossFinalUnit.
        _unit = (BossFinalUnit) entity;
        _unit.OnStateChanged += StateChanged;
        _unit.OnPortalCreated += PortalCreated;
        _unit.OnCurseUsed += CurseUsed;
        _unit.OnStartWalking += StartWalk;
        
        // Both day and night start go to one handler, because the cast bar depends on whether it
        // is night.
        Core.MissionEnvironment.MissionMessenger.OnDayStarted += WorldTimeUpdated;
        Core.MissionEnvironment.MissionMessenger.OnNightStarted += WorldTimeUpdated;
        
        UpdateView();
    }

    private void WorldTimeUpdated(object sender, EventArgs e)
    {
        UpdateCastBarView();
    }

    public void EndWalk()
    {
        _unit.EndWalk();
        BossAnimator.SetTrigger("Agro");
    }
    
    private void StartWalk(object sender, BossFinalWalkEventArgs e)
    {
        BossAnimator.PrepareToWalk(e.Path);
    }

    public void FinishChangingPhase()
    {
        BossAnimator.ChangeAnimationController(null);
        Image.sprite = null;
        _unit.FinishChangePhase();
        // Turns the boss toward the world origin once the phase change has finished.
        var direction = MathUtils.GetDirection(transform.position, Vector2.zero);
        RotateUnit(direction);
    }

    public void UpdateCastBarView()
    {
        // Shown only while waiting in WaitForWait at night; it is hidden in every other state and
        // during the day.
        CastBar.gameObject.SetActive(CurrentState == BossFinalStateCode.WaitForWait && Core.MissionEnvironment.DayNightService.IsNight);
    }

    private void CurseUsed(object sender, EventArgs e)
    {
        BossAnimator.Cast();
    }

    private void PortalCreated(object sender, EventArgs e)
    {
        BossAnimator.Cast();
    }

    private void StateChanged(object sender, StateChangedEventArgs e)
    {
        var playChangePhaseAnimation = false;
        
        // The checks below compare this new code with the previous CurrentState, so they must run
        // before CurrentState is overwritten.
        var newState = ((IState<BossFinalStateCode>) e.State).Code;
        if (CurrentState == BossFinalStateCode.Inactive && newState != BossFinalStateCode.Inactive)
        {
            BossAnimator.ShowIntro();
        }

        // The WaitForWait to RuneToptCast transition starts the phase-change animation and
        // remembers it, so the cast bar can be refreshed after the state update.
        if (CurrentState == BossFinalStateCode.WaitForWait && newState == BossFinalStateCode.RuneToptCast)
        {
            BossAnimator.StartChangePhase();
            playChangePhaseAnimation = true;
        }
        CurrentState = newState;

        UpdateView();

        if (playChangePhaseAnimation)
        {
            // CurrentState is no longer WaitForWait at this point, so this refresh hides the cast
            // bar that was shown while waiting.
            UpdateCastBarView();
        }

        if (CurrentState == BossFinalStateCode.Finish)
        {
            BossAnimator.SetTrigger("Calm");
        }
    }

    private void UpdateView()
    {
        _castlePhaseStuff.SetActive(UnitInCastlePhase);
        _unitPhaseStuff.SetActive(!UnitInCastlePhase);
    }

    public override void OnDestroy()
    {
        _unit.OnStateChanged -= StateChanged;
        _unit.OnPortalCreated -= PortalCreated;
        _unit.OnCurseUsed -= CurseUsed;

        // The messenger is null-checked because it may already be gone when this object is
        // destroyed.
        if (Core.MissionEnvironment.MissionMessenger != null)
        {
            Core.MissionEnvironment.MissionMessenger.OnDayStarted -= WorldTimeUpdated;
            Core.MissionEnvironment.MissionMessenger.OnNightStarted -= WorldTimeUpdated;
        }
    }
}
