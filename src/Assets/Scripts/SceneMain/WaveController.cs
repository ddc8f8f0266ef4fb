/*
 * Forwards one call that asks the wave service to speed up the next wave.
 */
using Core;
using UnityEngine;

namespace SceneMain
{
    public class WaveController : MonoBehaviour
    {
        public void SpawnNextWave()
        {
            MissionEnvironment.WaveService.SpeedUpNextWave();
        }
    }
}
