/*
 * Relays the boss's begin-thief animation event to the Trixturgh animator; the base component's
 * animator reference must be a BossTrixturghAnimator, or the cast in Start throws.
 */
using Bravator.Core;
using Bravator.Core.Domain.EventArguments.SpecialSkill;
using UnityEngine;

public class BossTrixturghEventComponent : RegularBossAnimationEventComponent
{
    private BossTrixturghAnimator _trixturghAnimator;

    public void Start()
    {
        _trixturghAnimator = (BossTrixturghAnimator)_bossAnimator;
    }

    public void Trixturgh_BeginThiefEvent()
    {
        _trixturghAnimator.ShowBravatorThief();
    }
}
