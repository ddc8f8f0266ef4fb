/*
 * On Start, turns off 3D physics collisions between this object's layer and each listed layer.
 */
using UnityEngine;

public class CollisionIgnoreComponent : MonoBehaviour
{
    public int[] Index; 

    public void Start()
    {
        foreach (int index in Index)
        {
            Physics.IgnoreLayerCollision(this.gameObject.layer, index);
        }
    }
}
