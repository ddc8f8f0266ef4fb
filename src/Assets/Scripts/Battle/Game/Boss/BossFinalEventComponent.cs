/*
 * Receives animation events on the final boss and forwards each one to the matching
 * BossFinalAnimator method; ReadyToWalk starts the path walk.
 */
using UnityEngine;

public class BossFinalEventComponent : MonoBehaviour
{
    [SerializeField] private BossFinalAnimator _bossFinalAnimator;

    public void FinishIntro()
    {
        _bossFinalAnimator.FinishIntro();
    }
    
    public void FinishChangePhase()
    {
        _bossFinalAnimator.FinishChangePhase();
    }

    public void FinishWalkPhaseIntro()
    {
        _bossFinalAnimator.FinishWalkPhaseIntro();
    }

    public void ReadyToWalk()
    {
        _bossFinalAnimator.StartWalk();
    }
}
