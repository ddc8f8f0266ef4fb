/*
 * A minimap indicator for a wave part's spawn place. Init accepts only a WavePart, takes the
 * sprite from the clan's minimap image, shows the object and places it at the given location.
 * Deactivate raises OnUsed after base deactivation and does not hide the object itself.
 */
using System;
using Coffee.UIExtensions;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Bravator.Core.GameData;

namespace SceneMain.Prefabs.Ui.MiniMap
{
    public class MiniMapSpawnPlace : MiniMapEntityIndicator
    {
        public event EventHandler<EventArgs>? OnUsed;

        public override void Init<T>(
            Point location,
            T mapObject,
            float objectSize,
            float tileSize,
            float mapRadius,
            int showRadius
        )
        {
            if (mapObject is WavePart wavePart)
            {
                // The clan code from the spawn point selects the minimap image name.
                string bravatorModelName = GameDataManager.Instance.BravatorClans
                    .GetItem(wavePart.BravatorSpawnPoint.BravatorClanSpawnInfo.BravatorClanCode).MiniMapImage;

                Image.sprite = AssetBundleLoader.GetSprite(bravatorModelName);
            }
            else
            {
                // Any other map object type throws.
                throw new TypeLoadException(
                    $"MiniMapBravatorHead: Init map object not WavePart! | Resulting type: {mapObject.GetType()}");
            }

            gameObject.SetActive(true);
            // Base initialization runs after the object is activated.
            base.Init(location, mapObject, objectSize, tileSize, mapRadius, showRadius);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // Notifies listeners after base deactivation.
            OnUsed?.Invoke(this, EventArgs.Empty);
        }
    }
}
