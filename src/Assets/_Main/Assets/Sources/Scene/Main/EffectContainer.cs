/*
 * Holds material sets for fire, explosion and smoke effects, plus a tile-set particle system.
 */
using UnityEngine;

public class EffectContainer : MonoBehaviour
{
    public Material[] SmallFire;
    public Material[] BigFire;
    public Material[] Boom;
    public Material[] Smoke;
    public ParticleSystem TileSetEffect;
}
