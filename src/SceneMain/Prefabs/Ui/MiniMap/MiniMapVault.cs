/*
 * A minimap icon for a vault. Init accepts only a Vault. It subscribes to the vault's unfog event,
 * sets the icon from the vault's building model and shows the icon only while the vault is not
 * fogged. When the vault is unfogged, the icon is refreshed and becomes visible.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs.Ui.MiniMap
{
    public class MiniMapVault : MiniMapEntityIndicator
    {
        private Vault _vault;

        public override void Init<T>(
            Point location, 
            T mapObject, 
            float objectSize, 
            float tileSize, 
            float mapRadius, 
            int showRadius
        )
        {
            if (mapObject is Vault vault)
            {
                _vault = vault;
                // The subscription lets the icon appear as soon as the vault is unfogged.
                _vault.OnUnfogged += Vault_OnVaultUnfogged;
                UpdateIcon();
            }
            else
            {
                // Any other map object type throws.
                throw new TypeLoadException(
                    $"MiniMapVault: Init map object not Vault! | Resulting type: {mapObject.GetType()}");
            }

            base.Init(location, mapObject, objectSize, tileSize, mapRadius, showRadius);
        }

        private void Vault_OnVaultUnfogged(object sender, EventArgs e)
        {
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            Image.sprite = AssetBundleLoader.GetSprite(_vault.BuildingModel.MiniMapIconName);
            // The icon is hidden while the vault is fogged.
            gameObject.SetActive(!_vault.IsFogged);
        }
    }
}
