/*
 * Offers parameterless methods for animation events to call: raising OnAnimationEnd, destroying
 * this object or DeathTarget, hiding DeathTarget, and playing melee sounds through the shared
 * AudioController.
 */
using System;
using SceneMain;
using UnityEngine;

public class AnimationEventsComponent : MonoBehaviour
{
    /// <summary>
    /// Optional target for DestroyTargetObject and DisableTarget. If it is unset, destroying logs
    /// an error, while disabling does nothing.
    /// </summary>
    public GameObject DeathTarget;
    public event EventHandler<EventArgs> OnAnimationEnd;

    public void TriggerEvent()
    {
        // Listeners receive this component as the sender, with empty event args.
        OnAnimationEnd?.Invoke(this, EventArgs.Empty);
    }

    public void DestroyObject()
    {
        Destroy(gameObject);
    }

    public void DestroyTargetObject()
    {
        if (DeathTarget != null){
            Destroy(DeathTarget);
        }
            
        else{
            Debug.LogError("Try nullable target object | gameObject: " + gameObject.name);
        }
            
    }

    public void DisableTarget()
    {
        if (DeathTarget)
        {
            DeathTarget.SetActive(false);
        }
    }

    public void PlayBravatorMeleeAudio()
    {
        MainController.Instance.AudioController.PlayBravatorMelee();
    }

    public void PlayWarriorMeleeAudio()
    {
        MainController.Instance.AudioController.PlayWarriorMelee();
    }
}
