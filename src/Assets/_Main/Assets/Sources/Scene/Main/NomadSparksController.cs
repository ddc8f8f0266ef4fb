/*
 * Places a pooled spark effect on each nomad-land tile, for campaigns of one fraction only. Init
 * spawns effects on the tiles already present and then registers for tile-added events, so later
 * tiles with nomad-land sides get one too.
 */
using Core;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using SceneMain.Containers;
using UnityEngine;
using Utils;

public class NomadSparksController : EntityPrefab, IConsumer<TileAddedEventArgs, MissionEvent>
{
    [SerializeField] private GameObject _nomadSparkPrefab;
    private GameObjectContainer _container;

    public override void Init()
    {
        base.Init();

        var currentFraction = CampaignEnvironment.CampaignService.Campaign.FractionCode;
        // Any other fraction code returns here, before the container exists or the registration
        // happens, so Consume is never called for it.
        switch (currentFraction)
        {
            case "slav":
                break;

            default:
                return;
        }

        _container = new GameObjectContainer(GameObjectActivationMode.SettingActive);

        foreach (var tile in MissionEnvironment.NomadLandService.NomadLandTiles)
        {
            CreateEffect(tile);
        }

        MissionEnvironment.MissionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);
    }

    public void Consume(TileAddedEventArgs eventArgs)
    {
        // Only tiles that have nomad-land sides get a spark.
        if(eventArgs.Tile.HasNomadLandSides)
            CreateEffect(eventArgs.Tile.Location);
    }

    private void CreateEffect(Point location)
    {
        var item = _container.ActivateItem(() => Instantiate(_nomadSparkPrefab));
        item.transform.position = Map2DHelper.ConvertToMapPoint(location);
    }
}
