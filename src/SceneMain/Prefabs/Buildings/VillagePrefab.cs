/*
 * A destructible village that switches among three visual variants (neutral, player, bravator) and
 * two lights. Init always resets to the neutral look with the village light on and starts a quest
 * watcher under AliveContainer. The conversion methods then swap the visuals.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs.Buildings
{
    public class VillagePrefab : BaseDestructibleBuildingPrefab
    {
        [SerializeField] private GameObject _neutralContainer;
        [SerializeField] private GameObject _playerContainer;
        [SerializeField] private GameObject _bravatorContainer;

        [SerializeField] private GameObject _villageLight;
        [SerializeField] private GameObject _bravatorLight;

        public override void Init(IBuilding building, string prefabName, bool isTransparentDraft = false)
        {
            base.Init(building, prefabName, isTransparentDraft);
            // Throws InvalidCastException if the building is not a Village.
            var village = (Village) building;

            _neutralContainer.SetActive(true);
            _playerContainer.SetActive(false);
            _bravatorContainer.SetActive(false);

            _villageLight.SetActive(true);
            _bravatorLight.SetActive(false);

            // The watcher is attached under AliveContainer's transform.
            QuestWatcherController.Instance.InitWatcher(this, village.QuestLine, AliveContainer.transform);
        }

        public void OnConvertToBravatorSpawnPoint()
        {
            // Switches to the bravator look and swaps the village light for the bravator light.
            _neutralContainer.SetActive(false);
            _bravatorContainer.SetActive(true);

            _villageLight.SetActive(false);
            _bravatorLight.SetActive(true);
        }

        public void OnConvertToPlayerVillage()
        {
            // Only the containers change; the village light stays on and the bravator container is
            // not touched.
            _neutralContainer.SetActive(false);
            _playerContainer.SetActive(true);
        }
    }
}
