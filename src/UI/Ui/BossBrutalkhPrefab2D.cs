/*
 * Drives the 2D view of this boss from its unit's events. Init binds the unit, subscribes to its
 * attack and state events and syncs the cast bar and image once. Each state change stores the new
 * state code, refreshes visibility, then plays the matching animator triggers. Entering Preparing
 * places an alert marker on each target location; Idle, Attacking and Die clear them.
 */
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.Domain.Units.BossBrutalkh;
using SceneMain;
using SceneMain.Bosses.Brutalkh;
using SceneMain.Containers;
using SceneMain.Helpers;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;
using Utils;
using CardSpiderPrefab = SceneMain.Prefabs.CardSpiderPrefab;

public class BossBrutalkhPrefab2D : RegularBossPrefab2D<RegularBossStateCode>
{
    private BossBrutalkhUnit _unit;

    /// <summary>
    /// Alert markers keyed by map point, created through the factory passed to ActivateItem and
    /// deactivated by key when the alert is hidden.
    /// </summary>
    private GameObjectContainerWithId<Point> _castAlertLocations;

    #region Init, Events

    public override void Init(IUnit entity)
    {
        base.Init(entity);
        // Init expects a BossBrutalkhUnit; any other unit type throws InvalidCastException at this
        // cast.
        _unit = (BossBrutalkhUnit)entity;

        _castAlertLocations = new GameObjectContainerWithId<Point>(MainController.Instance.BravatorContainer.BossStuffContainer);
        _unit.OnAttackStarted += AttackStarted;
        _unit.OnStateChanged += UnitOnStateChanged;

        // Runs before any state event, so the first view uses whatever CurrentState the base class
        // already holds.
        UpdateView();
    }

    private void AttackStarted()
    {
        BossAnimator.SetTrigger("Attack");
    }

    private void UnitOnStateChanged(object sender, Bravator.Core.Domain.EventArguments.StateChangedEventArgs e)
    {
        // CurrentState must be set first because both UpdateView and the switch below read it.
        CurrentState = ((IState<RegularBossStateCode>)e.State).Code;
        UpdateView();

        switch (CurrentState)
        {
            case RegularBossStateCode.Idle:
                HideCastAlert();
                BossAnimator.PreparingAnimation();
                break;
            case RegularBossStateCode.Preparing:
                BossAnimator.TryHidePreparingPlacePrefab();
                ShowCastAlert(_unit.TargetLocations);
                BossAnimator.SetTrigger("Preparing");
                LookAtTarget();
                break;
            case RegularBossStateCode.Attacking:
                HideCastAlert();
                BossAnimator.SetTrigger("Jump");
                break;
        }
    }

    private void LookAtTarget()
    {
        var direction = MathUtils.GetDirection(transform.position, _unit.TargetCorner.ConvertToMapPoint());
        RotateUnit(direction);
    }

    private void ShowCastAlert(System.Collections.Generic.HashSet<Point> locations)
    {
        var prefab = PrefabBundleLoader.GetPrefab<GameObject>(Core.MissionEnvironment.BossService.BossModel.CastAlertLocationPrefabName);

        foreach (var pt in locations)
        {
            _castAlertLocations
                .ActivateItem(
                    pt,
                    () => Instantiate(prefab))
                .transform.position = pt.ConvertToMapPoint();
        }
    }

    private void HideCastAlert()
    {
        // Keys are copied to an array so that deactivating items does not happen while the
        // container's key sequence is being enumerated.
        var toRemove = _castAlertLocations.GetKeys().ToArray();
        foreach (var pt in toRemove)
        {
            _castAlertLocations.DeactivateItem(pt);
        }
    }

    private void UpdateView()
    {
        // The cast bar shows only while Preparing; the image hides only when Disabled.
        CastBar.gameObject.SetActive(CurrentState == RegularBossStateCode.Preparing);
        Image.gameObject.SetActive(CurrentState != RegularBossStateCode.Disabled);
    }

    public override void Die()
    {
        base.Die();
        HideCastAlert();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Detaches the state handler so later state changes do not reach this destroyed view.
        _unit.OnStateChanged -= UnitOnStateChanged;
    }
    #endregion
}
