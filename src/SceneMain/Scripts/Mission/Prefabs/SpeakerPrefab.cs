/*
 * Fires the Animator trigger named by code on the speaker.
 */
using UnityEngine;

public class SpeakerPrefab : MonoBehaviour
{
    [SerializeField] private Animator _animator;

    public void PlaySpeakerAnimation(string code)
    {
        _animator.SetTrigger(code);
    }
}
