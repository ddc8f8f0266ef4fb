/*
 * Forwards the boss animation's hide event to the animator's TryHided.
 */
using Bravator.Core.Services;
using UnityEngine;

public class RegularBossAnimationEventComponent : MonoBehaviour
{
    [SerializeField] protected RegularBossAnimator _bossAnimator;

    public void HidedEvent()
    {
        _bossAnimator.TryHided();
    }
}
