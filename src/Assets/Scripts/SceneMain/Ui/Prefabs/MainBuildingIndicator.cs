/*
 * Places a screen indicator on the mission's first objective structure, with an icon chosen by the
 * start location's castle type. In Awake it registers with the mission messenger, but only if a
 * mission is already active. OnMissionInit then resolves the objective to its scene prefab,
 * initialises the base indicator, shows it and adds it to the indicators controller. OnDestroy
 * removes the controller entry and, while a mission is active, the messenger registration.
 */
using System.Linq;
using Core;
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Ui.ScreenIndicators;
using System.Collections.Generic;
using UnityEngine;

public class MainBuidlingIndicator : BaseVictimScreenIndicator, Bravator.Core.Domain.Messengers.MissionConsumers.IOnMissionInitConsumer
{
    private void Awake()
    {
        if (MissionEnvironment.IsActive)
        {
            MissionEnvironment.MissionMessenger.Register(this);
        }
    }

    public void OnMissionInit()
    {
        var mainBuilding = FindMainBuilding();
        // A missing objective is treated as fatal: the lookup logs a warning and returns null, and
        // then an exception is thrown here.
        if (mainBuilding != null)
        {
            Init(mainBuilding);
            UpdateIcon();
            InnerContainer.SetActive(true);
            SceneMain.ScreenIndicatorsController.Instance.AddIndicator(this);
        }
        else
        {
            throw new System.NullReferenceException("Main building not found");
        }
    }

    private void UpdateIcon()
    {
        var startLocation = MissionEnvironment.MissionDataManager.Mission.StartLocationCode;
        // The castle type comes from the mission's start location entry in the game data.
        StartCastleType cType = GameDataManager.Instance.StartLocations.GetItem(startLocation).CastleType;
        Image.sprite = SceneMain.UiConstants.GetCastleTypeSprite(cType);
    }

    private IIndicatorVictim FindMainBuilding()
    {
        IList<Bravator.Core.Domain.Interfaces.IAttackTarget> objs = MissionEnvironment.TargetObserver.MissionObjectives;

        if (objs == null || objs.Count == 0)
        {
            Debug.LogWarning("MainStructureId is null");
            return null;
        }

        // Only the first objective is used. Buildings and castles map by id to building prefabs. A
        // castle part or tower maps to the 2D prefab of the castle part at its castle's central
        // position.
        switch (objs[0])
        {
            case Building building:
                return SceneMain.MainController.Instance.BuildingController.Buildings[building.Id];
            case global::Bravator.Core.Domain.BuildingCastle castle:
                return SceneMain.MainController.Instance.BuildingController.Buildings[castle.Id];
            case CastlePart castlePart:
                var castleRef = castlePart.Structure;
                var point = castleRef.CentralPosition;
                // First throws if no part lies exactly on the central position.
                var element = castleRef.CastleParts.First(x => x.Location == point);
                return SceneMain.MainController.Instance.CastleController.CastleParts2D[element.Id];
            case Bravator.Core.Domain.Buildings.TowerBuilding.Tower tower:
                var castleRef1 = tower.Castle;
                var point1 = castleRef1.CentralPosition;
                var element1 = castleRef1.CastleParts.First(x => x.Location == point1);
                return SceneMain.MainController.Instance.CastleController.CastleParts2D[element1.Id];
            default:
                Debug.LogWarning("MissionObjective has unsupported type!");
                return null;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        SceneMain.ScreenIndicatorsController.Instance.RemoveIndicator(this);

        // The same guard as in Awake, so removal is attempted only while a mission environment is
        // active.
        if (MissionEnvironment.IsActive)
        {
            MissionEnvironment.MissionMessenger.Remove(this);
        }
    }
}
