/*
 * Building view for a monster lair. Init casts the building and its AttackWonder to the lair
 * types, so any other building type throws, and wraps _fogEyesRenderer in an
 * OverFogRendererComponent that OnDestroy disposes. Contract flags are added and removed through
 * the SignController under this prefab's Id. Selecting the lair highlights the squad of its
 * wonder's camp, and the info window is opened for the building.
 */
using Bravator.Core.Domain;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.Serialization;

public class MonsterLairPrefab : BaseDestructibleBuildingPrefab, IPrefabWithContract
{
    [SerializeField] private SpriteRenderer _fogEyesRenderer;

    private OverFogRendererComponent _overFogRendererComponent;
    private MonstersLairBuilding _building;
    private Bravator.Core.Domain.Wonders.MonstersLairWonder _wonder;

    public override void Init(Bravator.Core.Domain.Interfaces.IBuilding building, string prefabName, bool isTransparentDraft = false)
    {
        base.Init(building, prefabName, isTransparentDraft);
        _building = (MonstersLairBuilding)building;
        _ = this._building;
        _overFogRendererComponent = new OverFogRendererComponent(_fogEyesRenderer, _building);
        _wonder = (Bravator.Core.Domain.Wonders.MonstersLairWonder)_building.AttackWonder;
    }

    public void AddContractFlag()
    {
        SceneMain.MainController.Instance.SignController.AddContractSignToObject(Id, transform.position, _building.GetContract());
    }

    public void RemoveContractFlag()
    {
        SceneMain.MainController.Instance.SignController.RemoveContractSignFromObject(Id);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _ = _building;
        _overFogRendererComponent.Dispose();
        // The null-conditional lets destruction go on when no MainController instance exists.
        SceneMain.MainController.Instance?.SignController.RemoveContractSignFromObject(Id);
    }

    protected override void ShowInfoWindow()
    {
        SceneMain.MainController.Instance.WindowController.TryShowInfoWindow(_building);
    }

    protected override void OnSelect()
    {
        base.OnSelect();
        // Runs after the base selection handling and uses the wonder cast in Init.
        SceneMain.HighlightController.Instance.HighlightSquad(_wonder.Camp.UnitSquad);
    }
}
