/*
 * Forwards a village's conversions, to a Bravator spawn point or to a player village, to its
 * VillagePrefab, together with reveal and forced destruction. The other lifecycle events are
 * no-ops, so a normal OnDestroyed leaves the prefab untouched while OnForceDestroyed reaches it.
 */
using Bravator.Core.Domain.Interfaces.Mediators;
using SceneMain.Prefabs.Buildings;

namespace SceneMain.Mediators
{
    public class VillageEventMediator : IVillageEventsMediator
    {
        private readonly VillagePrefab _prefab;

        public VillageEventMediator(VillagePrefab villagePrefab)
        {
            _prefab = villagePrefab;
        }
        
        public void OnConvertToBravatorSpawnPoint()
        {
            _prefab.OnConvertToBravatorSpawnPoint();
        }

        public void OnConvertToPlayerVillage()
        {
            _prefab.OnConvertToPlayerVillage();
        }

        public void OnRevealed()
        {
            _prefab.OnRevealed();
        }

        public void OnRestored()
        {
        }

        public void OnResurrected()
        {
        }

        public void OnDestroyed()
        {
        }

        public void OnForceDestroyed()
        {
            _prefab.OnForceDestroyed();
        }

        public void OnHealed()
        {
        }

        public void OnDisposed()
        {
        }
    }
}
