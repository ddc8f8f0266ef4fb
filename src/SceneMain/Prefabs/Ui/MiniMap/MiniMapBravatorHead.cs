/*
 * A minimap indicator that follows the head bravator of a wave part. Start registers it with the
 * mission messenger so it receives wave-part-defeated messages. Init accepts only a WavePart. It
 * sets the sprite from the clan's minimap image, looks up the bravator prefab and places the icon
 * at that bravator's location. Update follows the bravator every frame. It deactivates once the
 * head bravator is gone or its wave part is defeated. Deactivate raises OnUsed and hides the
 * object.
 */
using System;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using SceneMain.Prefabs.Units;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs.Ui.MiniMap
{
    public class MiniMapBravatorHead : MiniMapEntityIndicator, IOnMissionWavePartDefeatedConsumer
    {
        /// <summary>
        /// Null until Init, and Update does nothing while it is null.
        /// </summary>
        private WavePart? _currentWavePart;
        private BaseUnitPrefab? _bravator;
        public event EventHandler<EventArgs>? OnUsed;

        public void Start() => Register();

        public override void Init<T>(
            Bravator.Core.Common.Point location,
            T mapObject,
            float objectSize,
            float tileSize,
            float mapRadius,
            int showRadius
        )
        {
            if (mapObject is WavePart wavePart)
            {
                _currentWavePart = wavePart;

                string bravatorModelName = Bravator.Core.GameData.GameDataManager.Instance.BravatorClans
                    .GetItem(wavePart.BravatorSpawnPoint.BravatorClanSpawnInfo.BravatorClanCode).MiniMapImage;

                Image.sprite = AssetBundleLoader.GetSprite(bravatorModelName);

                // The prefab is looked up by the head bravator's id, and Update reads its location
                // each frame.
                _bravator = MainController.Instance.BravatorController.GetWaveBravatorByBravatorId(_currentWavePart.HeadBravator.Id);
            }
            else
            {
                // Any other map object type throws.
                throw new TypeLoadException(
                    $"MiniMapBravatorHead: Init map object not WavePart! | Resulting type: {mapObject.GetType()}");
            }

            gameObject.SetActive(true);
            // The location argument is not used; the icon starts at the bravator unit's current
            // location.
            base.Init(_bravator.Unit.Location, mapObject, objectSize, tileSize, mapRadius, showRadius);
        }

        protected void Update()
        {
            if (_currentWavePart == null)
            {
                return;
            }

            // When the head bravator is gone, the indicator deactivates itself.
            if (_currentWavePart.HeadBravator == null)
            {
                Deactivate();
                return;
            }

            // Update stops running after Deactivate, because the GameObject is then inactive.
            UpdateLocation(_bravator.Unit.Location);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // Listeners are told after base deactivation and before the object is hidden.
            OnUsed?.Invoke(this, EventArgs.Empty);

            gameObject.SetActive(false);
        }

        public void OnWavePartDefeated(WavePart wavePart)
        {
            // Ignores defeats of other wave parts.
            if (wavePart.Id != _currentWavePart?.Id)
            {
                return;
            }

            Deactivate();
        }

        public void Register()
        {
            // Subscribes so that OnWavePartDefeated is called by the mission messenger.
            Core.MissionEnvironment.MissionMessenger.Register(this);
        }
    }
}
