/*
 * Adds a card-stealing cast to the regular boss animator. ShowStealAnimation records the card and
 * fires StartCast. The cast's event reaches ShowBravatorThief, whose coroutine shows the card,
 * slides the thief out and down, resets it, plays smoke and fires EndCast. _stealAnimation holds
 * that coroutine, so a new steal or a hide can stop it and reset the card and thief.
 */
using System;
using System.Collections;
using Bravator.Core;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.Prefabs;
using UnityEngine;
using Direction = Bravator.Core.GameData.Enums.Direction;

public class BossTrixturghAnimator : RegularBossAnimator
{
    [SerializeField] private CardPrefab _card;
    [SerializeField] private Transform _thiefTransform;
    [SerializeField] private Animator _smokeAnimator;
    [SerializeField] private Transform _startThiefTransform;
    [SerializeField] private Transform _endThiefTransform;

    private Guid _stolenCardGuid; 
    private IEnumerator _stealAnimation;
    
    public void ShowStealAnimation(Guid cardGuid)
    {
        _stolenCardGuid = cardGuid;
        // A previous steal that is still running is stopped and sent back to Idle before the new
        // cast starts.
        TryDeactivateStealAnimation(true);
        Debug.LogWarning("ShowStealAnimation | Set trigger: StartCast , canInterrupt: true ");
        SetTrigger("StartCast");
    }

    public void ShowBravatorThief()
    {
        _stealAnimation = BravatorThiefAnimation();
        StartCoroutine(_stealAnimation);
    }
    
    public override void TryHided()
    {
        Debug.LogWarning("call TryHided() Trixturgh | TryDeactivateStealAnimation next call ");
        // Stops the steal without the Idle trigger, because base.TryHided hides the boss right
        // after.
        TryDeactivateStealAnimation(false);
        base.TryHided();
    }

    public void TryDeactivateStealAnimation(bool transitionOnIdle)
    {
        if (_stealAnimation == null)
        {
            return;
        }
        
        StopCoroutine(_stealAnimation);
        _card.gameObject.SetActive(false);
        _thiefTransform.localPosition = _startThiefTransform.localPosition;

        if (transitionOnIdle)
        {
            Debug.LogWarning("TryDeactivateStealAnimation | Set trigger: Idle , canInterrupt: true ");
            SetTrigger("Idle");
        }

        _stealAnimation = null;
    }
    
    private IEnumerator BravatorThiefAnimation()
    {
        var missionCard = Core.MissionEnvironment.MissionDataManager.MissionCards[_stolenCardGuid];
        _card.Init(missionCard, false);
        _card.gameObject.SetActive(true);
        
        float t = 0;

        // Target for the second half: 40 units below the end point in local space.
        var endPositionWithOffset = _endThiefTransform.localPosition + new Vector3(0, -40f, 0f);
        
        while (t < 1)
        {
            // t advances by AnimationSpeed per second. Below 0.5 the thief slides from start to
            // end, and above it the thief drops toward the offset. With t = 0.75 the thief sits 20
            // units below the end point.
            var deltaTime = Time.deltaTime * MainController.Instance.AnimationSpeed;
            _thiefTransform.localPosition = t < 0.5f
                ? Vector3.Lerp(_startThiefTransform.localPosition, _endThiefTransform.localPosition, t / 0.5f)
                : Vector3.Lerp(_endThiefTransform.localPosition, endPositionWithOffset, (t - 0.5f) / 0.5f);

            t += deltaTime;
            
            yield return new WaitForSeconds(deltaTime);
        }
        
        yield return new WaitForSeconds(0.5f);
        
        _thiefTransform.localPosition = _startThiefTransform.localPosition;
        _card.gameObject.SetActive(false);
        _smokeAnimator.SetTrigger("Smoke");
        Debug.LogWarning("BravatorThiefAnimation (IEnumerator) | Set trigger: EndCast , canInterrupt: true ");
        SetTrigger("EndCast");
    }
}
