/*
 * Refreshes the biome sprite of every non-null SpriteChanger in Objects by calling its UpdateView;
 * an empty list does nothing.
 */
using System.Collections.Generic;
using SceneMain.Prefabs;
using UnityEngine;

public class BuildingSpriteChanger : MonoBehaviour
{
    public BaseDestructibleBuildingPrefab build;

    public void BiomeUpdate()
    {
        if (Objects.Count > 0)
        {
            foreach (var co in Objects)
            {
                if (co != null)
                {
                    co.UpdateView();
                }
            }
        }
    }

    public List<SpriteChanger> Objects = new();
}
