/*
 * Stops the Target particle system once, when this component starts.
 */
using UnityEngine;

public class ParticleSystemStopOnStartScene : MonoBehaviour
{
    public ParticleSystem Target;

    private void Start()
    {
        Target.Stop();
    }
}
