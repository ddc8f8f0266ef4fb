/*
 * Spawns a random cluster of cloud sprites around one map cell. Init first moves the object to the
 * map point for the location, then picks a cloud count. For each cloud it instantiates the cloud
 * prefab under the clouds container, gives it a random local offset and a random sprite from the
 * list, and passes the transparency range on to it. Every created cloud is kept in a set.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Settings;
using Bravator.Core.Helpers;
using SceneMain.Containers;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class FogEffectPrefab : Global.EntityPrefab
    {
        [SerializeField] private List<Sprite> _fogSprites;
        [SerializeField] private FogEffectCloudPrefab _fogEffectCloudPrefab;
        [SerializeField] private Transform _cloudsContainer;
        [SerializeField] private int _minNumberOfClouds;
        [SerializeField] private int _maxNumberOfClouds;
        [SerializeField] private float _maxCloudHorizontalSpawnSpread;
        [SerializeField] private float _maxCloudVerticalSpawnSpread;
        /// <summary>
        /// Holds every cloud created by Init; nothing here removes entries, so each further Init
        /// call adds to the set.
        /// </summary>
        private readonly HashSet<FogEffectCloudPrefab> _cloudPrefabs = new HashSet<FogEffectCloudPrefab>();

        public void Init(Point location, int minTransparencyPercent, int maxTransparencyPercent)
        {
            transform.position = Map2DHelper.ConvertToMapPoint(location);
            System.Random rnd = RandomHelper.TrueRnd;
            // System.Random.Next excludes its upper bound, so min 3 and max 6 give 3, 4 or 5
            // clouds; equal bounds give exactly the minimum, and a maximum below the minimum
            // throws.
            int numberOfCloudsToCreate = rnd.Next(_minNumberOfClouds, _maxNumberOfClouds);
            for (int i = 0; i < numberOfCloudsToCreate; i++)
            {
                // The offset is local to the clouds container and z stays 0, so the clouds stay in
                // the container's plane.
                Vector3 spawnPointShift = new Vector3(
                    RandomHelper.GetRandomDeviation(_maxCloudHorizontalSpawnSpread),
                    RandomHelper.GetRandomDeviation(_maxCloudVerticalSpawnSpread),
                    0);

                FogEffectCloudPrefab cloudPrefab = Instantiate(_fogEffectCloudPrefab, _cloudsContainer);
                cloudPrefab.transform.localPosition = spawnPointShift;

                // Next(Count) yields an index from 0 to Count-1; with an empty sprite list Next(0)
                // returns 0 and the indexer throws.
                Sprite sprite = _fogSprites[rnd.Next(_fogSprites.Count)];
                cloudPrefab.Init(sprite, minTransparencyPercent, maxTransparencyPercent);
                _cloudPrefabs.Add(cloudPrefab);
            }
        }
    }
}
