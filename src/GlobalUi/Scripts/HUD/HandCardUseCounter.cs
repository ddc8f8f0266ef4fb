/*
 * Rebuilds a row of CardUseCellPrefab cells, one per use, destroying the previous cells first.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandCardUseCounter : MonoBehaviour
{
    public GameObject Container;
    public CardUseCellPrefab prefab;

    private List<CardUseCellPrefab> CurrentCells = new List<CardUseCellPrefab>();

    public void SetState(int? useCount, bool isPermanent, int? missionCardUseCountLeft = null)
    {
        Clear();

        // Counts down from useCount. A cell is active when no limit is given or the limit reaches
        // its count, so useCount 3 with 1 left gives inactive, inactive, active. A null useCount
        // creates no cells.
        for (var count = useCount; count > 0; count--)
        {
            var instance = Instantiate(prefab, Container.transform);
            CurrentCells.Add(instance);
            
            instance.Init(missionCardUseCountLeft == null || missionCardUseCountLeft >= count, isPermanent);
        }
    }

    private void Clear()
    {
        if (CurrentCells.Count > 0)
        {
            foreach (var cell in CurrentCells)
            {
                Destroy(cell.gameObject);
            }
            CurrentCells.Clear();
        }
    }
}
