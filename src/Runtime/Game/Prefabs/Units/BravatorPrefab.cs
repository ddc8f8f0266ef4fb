/*
 * Bravator prefab that can freeze every position and rotation axis of its body.
 */
using UnityEngine;

namespace SceneMain.Prefabs.Units
{
    public class BravatorPrefab : BaseBravatorPrefab
    {
        public void FreezeRigidbody()
        {
            Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }
    }
}
