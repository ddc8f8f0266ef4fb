/*
 * Creates one on-screen indicator per mission vault, from a pool parented under
 * IndicatorContainer. Awake builds the pool, so it must run before CreateIndicators. Each
 * indicator is registered with ScreenIndicatorsController and then initialised with its vault.
 */
using Core;
using Bravator.Core.Domain;
using SceneMain;
using SceneMain.Containers;
using SceneMain.Prefabs.Ui.ScreenIndicators;
using UnityEngine;

public class VaultScreenIndicatorContainer : MonoBehaviour
{
    [SerializeField] private VaultScreenIndicator Prefab;
    [SerializeField] private Transform IndicatorContainer;

    private ReusableEntityPrefabContainer<VaultScreenIndicator> _indicatorContainer;
    
    private void Awake()
    {
        _indicatorContainer = new ReusableEntityPrefabContainer<VaultScreenIndicator>(() => Instantiate(Prefab, IndicatorContainer));
    }

    public void CreateIndicators()
    {
        // Each call activates a further indicator per vault, and earlier ones are not released
        // here.
        foreach (var vault in MissionEnvironment.MissionDataManager.Vaults.Values)
        {
            CreateAndInit(vault);
        }
    }

    private void CreateAndInit(Vault vault)
    {
        var vaultScreenIndicator = _indicatorContainer.ActivateItem();
        ScreenIndicatorsController.Instance.AddIndicator(vaultScreenIndicator);
        vaultScreenIndicator.Init(vault);
    }
}
