/*
 * On each enable, restarts the current state of the animator's first layer at a random normalized
 * time from 0 to 1, so copies enabled together play out of step.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class AnimatorRandomStart : MonoBehaviour
{
    private void OnEnable()
    {
        var animator = GetComponent<Animator>();
        
        animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash,
            -1, Random.Range(0f, 1f));
        
        
    }
}
