/*
 * Relays the spawn place's intro-finished event to its prefab.
 */
using UnityEngine;

public class BossSpawnPlaceAnimator : BaseBossAnimator
{
    [SerializeField] private BossSpawnPlacePrefab _spawnPrefab;

    public void FinishIntro()
    {
        _spawnPrefab.FinishIntro();
    }
}
