/*
 * Builds one soil image per soil tile of the mission, keyed by tile id, and keeps that set in step
 * with later additions and removals. Awake must run before OnMissionInit because it creates the
 * container that every other method uses. OnMissionInit walks each soil's TileSoils and, when
 * present, its CompanionTileSoils, and passes every tile to AddTileSoil. It then subscribes
 * AddTileSoil to the messenger's tile-added event and registers for TileSoilRemoved, which arrives
 * at Consume.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Enums;
using SceneMain.Components;
using SceneMain.Containers;
using SceneMain.Prefabs;
using System;
using UnityEngine;
using Utils;

namespace SceneMain
{
    public class SoilController : MissionMonoBehaviour, IOnMissionInitConsumer
    {
        /// <summary>
        /// Views indexed by tile id and parented to this object's transform; the add and remove
        /// paths both work through it.
        /// </summary>
        private ObjectContainerWithId<Guid, TileSoilPrefab> _tileImagesContainer;

        [SerializeField] private TileSoilPrefab _tileSoilPrefab;

        public override void Awake()
        {
            base.Awake();
            _tileImagesContainer = new ObjectContainerWithId<Guid, TileSoilPrefab>(transform);
        }

        public void OnMissionInit()
        {
            foreach (var soil in Core.MissionEnvironment.SoilService.Soils)
            {
                foreach(var tileSoils in soil.TileSoils.Values)
                {
                    foreach(var tileSoil in tileSoils)
                    {
                        AddTileSoil(tileSoil);
                    }
                }
                // Companion tiles may be null, unlike TileSoils, which is walked without a check.
                if (soil.CompanionTileSoils != null)
                {
                    foreach (var tileSoils in soil.CompanionTileSoils.Values)
                    {
                        foreach (var tileSoil in tileSoils)
                        {
                            AddTileSoil(tileSoil);
                        }
                    }
                }
            }

            // Subscribed after the first walk, so this handler only sees tiles added from here on.
            Core.MissionEnvironment.MissionMessenger.OnTileSoilAdded += AddTileSoil;
            Core.MissionEnvironment.MissionMessenger.Register(MissionEvent.TileSoilRemoved, this);
        }

        private void AddTileSoil(TileSoil tileSoil)
        {
            // The tile's sorting layer name picks the atlas that both the dark and the light
            // sprite come from.
            var spriteAtlas = MainController.Instance.AtlasController.GetAtlas(tileSoil.SortingLayerName);
            // The factory passed here instantiates the serialized prefab whenever the container
            // needs a new view for this id.
            var prefab = _tileImagesContainer.ActivateItem(tileSoil.Id, () => Instantiate(_tileSoilPrefab), null);
            prefab.transform.localPosition = Map2DHelper.ConvertToMapPoint(tileSoil.Location);
            prefab.Init(tileSoil, spriteAtlas.GetSprite(tileSoil.ImageDark), spriteAtlas.GetSprite(tileSoil.ImageLight));
        }

        /// <summary>
        /// Handles the TileSoilRemoved event registered in OnMissionInit; an id with no active view
        /// is ignored.
        /// </summary>
        public void Consume(TileSoilRemovedEventArgs eventArgs)
        {
            var tileImageId = eventArgs.TileSoil.Id;
            if (_tileImagesContainer.TryGetActiveItemById(tileImageId, out var prefab))
            {
                // The view is disposed before the container deactivates it.
                prefab.Dispose();
                _tileImagesContainer.DeactivateItem(tileImageId);
            }
        }
    }
}
