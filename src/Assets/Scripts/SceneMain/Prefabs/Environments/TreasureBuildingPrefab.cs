/*
 * Shows a non-destructible treasure building: Init also makes a fog renderer component from the
 * serialized eye renderer, the info window and contract flag come from the TreasureBuilding, and
 * OnDestroy disposes the fog component and removes the contract sign.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Buildings;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs
{
    public class TreasureBuildingPrefab : BaseNonDestructibleBuildingPrefab, IPrefabWithContract
    {
        [SerializeField] private Renderer _fogEyesRenderer;
        private TreasureBuilding _treasureBuilding;
        private OverFogRendererComponent _overFogRendererComponent;
        
        public override void Init(IBuilding building, string prefabName, bool isTransparentDraft = false)
        {
            base.Init(building, prefabName, isTransparentDraft);
            // A cast, so Init throws InvalidCastException when given any building other than a
            // TreasureBuilding.
            _treasureBuilding = (TreasureBuilding)building;
            _overFogRendererComponent = new OverFogRendererComponent(_fogEyesRenderer, _treasureBuilding);
        }

        protected override void ShowInfoWindow()
        {
            MainController.Instance.WindowController.TryShowInfoWindow(_treasureBuilding);
        }
        
        public void AddContractFlag()
        {
            MainController.Instance.SignController.AddContractSignToObject(Id, transform.position, _treasureBuilding.GetContract());
        }

        public void RemoveContractFlag()
        {
            MainController.Instance.SignController.RemoveContractSignFromObject(Id);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            _overFogRendererComponent.Dispose();
            // The sign is keyed by this prefab's Id; the ?. skips removal when no MainController
            // instance exists.
            MainController.Instance?.SignController.RemoveContractSignFromObject(Id);
        }
    }
}
