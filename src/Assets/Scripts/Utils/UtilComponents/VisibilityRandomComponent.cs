/*
 * Decides once, in Awake, whether the object stays active, with a _spawnPercent chance.
 */
using Bravator.Core.Helpers;
using UnityEngine;

namespace Utils.UtilComponents
{
    public class VisibilityRandomComponent : MonoBehaviour
    {
        [SerializeField] private int _spawnPercent;

        private void Awake()
        {
            // Next(100) gives 0 to 99, so 30 means 30%, 0 means never and 100 means always.
            gameObject.SetActive(RandomHelper.TrueRnd.Next(100) < _spawnPercent);
        }
    }
}
