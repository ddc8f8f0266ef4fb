/*
 * Plays pooled Animator effects at world positions. It reuses any pooled instance whose GameObject
 * is inactive and instantiates Prefab only when none is.
 */
using System.Collections.Generic;
using UnityEngine;

public class RuneUpgradeEffect : MonoBehaviour
{
    public Animator Prefab;

    private List<Animator> _effectPool = new List<Animator>();
    
    private Animator GetFreeEffect()
    {
        // Nothing here deactivates an effect, so an instance goes back to the pool only once
        // something else turns its GameObject off.
        var freeEffect = _effectPool.Find((x) => !x.gameObject.activeSelf);
        if (freeEffect == null)
        {
            freeEffect = Instantiate(Prefab);
            _effectPool.Add(freeEffect);
        }

        return freeEffect;
    }

    public void PlayEffect(Vector3 position, string cardCode)
    {
        var freeEffect = GetFreeEffect();
        freeEffect.transform.position = position;
        freeEffect.gameObject.SetActive(true);
        // The card code is used as the trigger name, so the animator needs a trigger with that
        // exact name.
        freeEffect.SetTrigger(cardCode);
    }
}
