/*
 * Instantiates the assigned road part prefab at the road part's map location, parents it under
 * this container and initialises it with the road part.
 */
using Bravator.Core.Domain;
using SceneMain.Prefabs;
using Utils;
using UnityEngine;

namespace SceneMain.Containers.Buildings
{
    public class RoadPartsContainer : MonoBehaviour
    {
        public RoadPartPrefab RoadPartPrefab;
        
        public RoadPartPrefab Create(RoadPart roadPart)
        {
            var position = Map2DHelper.ConvertToMapPoint(roadPart.Location);

            var item = Instantiate(RoadPartPrefab, position, Quaternion.identity);
            
            item.transform.SetParent(transform, false);
            
            item.Init(roadPart, false);

            return item;
        }
    }
}
