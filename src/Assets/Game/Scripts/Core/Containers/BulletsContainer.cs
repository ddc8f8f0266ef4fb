/*
 * Hands out bullet objects by code through two paths. Twelve fixed codes each map to their own
 * ReusableEntityPrefabContainer, and Start builds each of these with a factory that instantiates
 * the matching bundle prefab. Every other bullet in the game data gets a storage list, filled at
 * Start with StorageCount inactive instances parked under UndergroundStorage. A request for such a
 * code returns the first inactive instance in its list, or creates one more when none is free.
 * Start must run before GetItem, because the pools are null and the storage lists are missing
 * until then.
 */
using System.Collections.Generic;
using System.Linq;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Bullets;
using UnityEngine;
using Utils;

namespace SceneMain.Containers
{
    public class BulletsContainer : MonoBehaviour
    {
        /// <summary>
        /// Parent and spawn point for every storage bullet; it must be assigned before Start runs,
        /// since Start reads its position.
        /// </summary>
        public Transform UndergroundStorage;
        
        /// <summary>
        /// The switch cases must stay in step with _nonStorageBulletCodes: a code in the set but
        /// missing here falls to the default branch, where it has no storage list.
        /// </summary>
        public IBulletPrefab GetItem(string code)
        {
            switch (code)
            {
                case BulletCodes.Arrow:
                    return _arrowsContainer.ActivateItem();

                case BulletCodes.BravatorArrow:
                    return _bravatorArrowsContainer.ActivateItem();

                case BulletCodes.BravatorSiegeArrow:
                    return _bravatorSiegeArrowsContainer.ActivateItem();

                case BulletCodes.PoisonArrow:
                    return _poisonArrowsContainer.ActivateItem();

                case BulletCodes.ChainHitArrow:
                    return _chainHitArrowsContainer.ActivateItem();

                case BulletCodes.SplashArrow:
                    return _splashArrowsContainer.ActivateItem();

                case BulletCodes.SmallSplashArrow:
                    return _smallSplashArrowsContainer.ActivateItem();

                case BulletCodes.AutoArrow:
                    return _autoArrowsContainer.ActivateItem();

                case BulletCodes.AutoCrossbowArrow:
                    return _autoCrossbowArrowsContainer.ActivateItem();

                case BulletCodes.PuddleArrow:
                    return _puddleArrowsContainer.ActivateItem();
                
                case BulletCodes.BorealBowArrow:
                    return _borealBowArrowsContainer.ActivateItem();
                
                case BulletCodes.BorealCrossbowArrow:
                    return _borealCrossbowArrowsContainer.ActivateItem();

                default:
                    // For example, a code with StorageCount 3 whose three instances are all active
                    // gets a fourth instance from GetItemFromStorage.
                    return GetItemFromStorage(code);
            }
        }
        
        private BaseBulletPrefab GetItemFromStorage(string code)
        {
            // An instance counts as free exactly while its GameObject is inactive; nothing else
            // here tracks use. The indexer throws KeyNotFoundException for a code that got no list
            // in Start.
            BaseBulletPrefab result = _storedItems[code].FirstOrDefault(x => !x.gameObject.activeSelf);
            if (result == null)
            {
                // When nothing is free, a new instance is created and appended, so the list grows
                // by one each time demand exceeds it and never shrinks.
                result = CreateArrow(code, PrefabBundleLoader.GetPrefab<BaseBulletPrefab>(code));
            }
            
            return result;
        }
        
        private BaseBulletPrefab CreateArrow(string code, BaseBulletPrefab prefab)
        {
            // Spawned at the storage position and parented to UndergroundStorage with
            // worldPositionStays false, so its current values are kept as local values under that
            // parent.
            BaseBulletPrefab result = Instantiate(prefab, UndergroundStorage.position, Quaternion.identity);
            result.transform.SetParent(UndergroundStorage, false);

            // Appending lets later GetItemFromStorage scans find this instance once it is
            // inactive.
            if (_storedItems.TryGetValue(code, out var bullets))
            {
                bullets.Add(result);
            }

            return result;
        }

        /// <summary>
        /// Keyed by bullet code; each list holds every instance ever created for that code, free or
        /// not.
        /// </summary>
        private readonly Dictionary<string, List<BaseBulletPrefab>> _storedItems = new Dictionary<string, List<BaseBulletPrefab>>();

        /// <summary>
        /// Codes served by the dedicated pools; Start skips them when filling storage, so they
        /// never appear in _storedItems.
        /// </summary>
        private static readonly HashSet<string> _nonStorageBulletCodes = new HashSet<string>()
        {
            BulletCodes.Arrow,
            BulletCodes.BravatorArrow,
            BulletCodes.BravatorSiegeArrow,
            BulletCodes.PoisonArrow,
            BulletCodes.ChainHitArrow,
            BulletCodes.SplashArrow,
            BulletCodes.SmallSplashArrow,
            BulletCodes.AutoArrow,
            BulletCodes.AutoCrossbowArrow,
            BulletCodes.PuddleArrow,
            BulletCodes.BorealBowArrow,
            BulletCodes.BorealCrossbowArrow
        };

        /// <summary>
        /// Bundle prefab names of the pooled bullets: GetItem switches on these, and the factories
        /// in Start load the same names.
        /// </summary>
        private static class BulletCodes
        {
            public const string Arrow = "001_Arrow";
            public const string BravatorArrow = "bravator_001_Arrow";
            public const string BravatorSiegeArrow = "bravator_002_SiegeArrow";
            public const string PoisonArrow = "poisonArrow";
            public const string ChainHitArrow = "002_ChainHitArrow";
            public const string SplashArrow = "splashBullet";
            public const string SmallSplashArrow = "splashBulletSmall";
            public const string AutoArrow = "autoArrow";
            public const string AutoCrossbowArrow = "003_ArrowCrossbowAoe";
            public const string PuddleArrow = "puddleArrow";
            public const string BorealBowArrow = "borealBowArrow";
            public const string BorealCrossbowArrow = "borealCrossbowArrow";
        }

        /// <summary>
        /// Null until Start assigns them; each pool is given a factory that loads its bullet's
        /// prefab from the bundle and instantiates it.
        /// </summary>
        private ReusableEntityPrefabContainer<BulletPrefab> _arrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _bravatorArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _bravatorSiegeArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _poisonArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _chainHitArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _splashArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _smallSplashArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _autoArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _autoCrossbowArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _puddleArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _borealBowArrowsContainer;
        private ReusableEntityPrefabContainer<BulletPrefab> _borealCrossbowArrowsContainer;
        
        private void Start()
        {
            // Reads every bullet definition from GameDataManager; pooled codes are skipped, so
            // only the rest get pre-built instances.
            foreach (var bullet in Bravator.Core.GameData.GameDataManager.Instance.Bullets.Values)
            {
                if (_nonStorageBulletCodes.Contains(bullet.Code))
                {
                    continue;
                }
                    
                // A StorageCount of zero or less leaves an empty list, so the first request for
                // that code creates its first instance on demand.
                int storageCount = bullet.StorageCount;

                var bullets = new List<BaseBulletPrefab>();
                for (int i = 0; i < storageCount; i++)
                {
                    BaseBulletPrefab arrowPrefab = Instantiate(PrefabBundleLoader.GetPrefab<BaseBulletPrefab>(bullet.Code),
                        UndergroundStorage.position, Quaternion.identity);
                    arrowPrefab.transform.SetParent(UndergroundStorage, false);
                    // Deactivated at once, because inactivity is how GetItemFromStorage recognises
                    // a free instance.
                    arrowPrefab.gameObject.SetActive(false);

                    bullets.Add(arrowPrefab);
                }

                // Dictionary.Add throws ArgumentException if two bullet definitions share a code.
                _storedItems.Add(bullet.Code, bullets);
            }
            
            // Each factory looks up the bundle prefab and instantiates it every time it is
            // invoked.
            _arrowsContainer = new ReusableEntityPrefabContainer<BulletPrefab>(() => Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>(BulletCodes.Arrow)));
            _bravatorArrowsContainer =
                new ReusableEntityPrefabContainer<BulletPrefab>(() => Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>(BulletCodes.BravatorArrow)));
            _bravatorSiegeArrowsContainer =
                new ReusableEntityPrefabContainer<BulletPrefab>(() => Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("bravator_002_SiegeArrow")));
            _poisonArrowsContainer =
                new ReusableEntityPrefabContainer<BulletPrefab>(() => Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("poisonArrow")));
            _chainHitArrowsContainer = new ReusableEntityPrefabContainer<BulletPrefab>(() =>
                Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("002_ChainHitArrow")));
            _splashArrowsContainer =
                new ReusableEntityPrefabContainer<BulletPrefab>(() => Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("splashBullet")));
            _smallSplashArrowsContainer = new ReusableEntityPrefabContainer<BulletPrefab>(() =>
                Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("splashBulletSmall")));
            _autoArrowsContainer =
                new ReusableEntityPrefabContainer<BulletPrefab>(() => Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("autoArrow")));
            _autoCrossbowArrowsContainer =
                new ReusableEntityPrefabContainer<BulletPrefab>(() => Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("003_ArrowCrossbowAoe")));
            _puddleArrowsContainer = new ReusableEntityPrefabContainer<BulletPrefab>(() =>
                Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("puddleArrow")));
            _borealBowArrowsContainer = new ReusableEntityPrefabContainer<BulletPrefab>(() =>
                Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("borealBowArrow")));
            _borealCrossbowArrowsContainer = new ReusableEntityPrefabContainer<BulletPrefab>(() =>
                Instantiate(PrefabBundleLoader.GetPrefab<BulletPrefab>("borealCrossbowArrow")));
        }
    }
}
