/*
 * Instantiates the 2D prefab for a castle part at the part's map location, under this container.
 * The prefab is loaded by a name derived from the part.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Extensions;
using SceneMain.Prefabs;
using Utils;
using UnityEngine;

namespace SceneMain.Containers.Buildings
{
    public class CastlePartsContainer : MonoBehaviour
    {
        public BaseCastlePart2DPrefab Create(CastlePart castlePart)
        {
            var prefabName = castlePart.GetBuildingPrefabName();
            var prefab = PrefabBundleLoader.GetPrefab<BaseCastlePart2DPrefab>(prefabName);

            var position = Map2DHelper.ConvertToMapPoint(castlePart.Location);

            var item = Instantiate(prefab, position, Quaternion.identity);
            
            // With worldPositionStays false, the map point becomes the local position relative to
            // this container.
            item.transform.SetParent(transform, false);
            
            item.Init(castlePart, prefab.name);

            return item;
        }
    }
}
