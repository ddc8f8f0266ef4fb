/*
 * Picks a random clip from _clips with RandomHelper.TrueRnd and plays it on _source, on Awake and
 * again each time the component is re-enabled.
 */
using Bravator.Core.Helpers;
using UnityEngine;

public class AudioSourceRandomizer : MonoBehaviour
{
    [SerializeField] private AudioSource _source;
    [SerializeField] private AudioClip[] _clips;

    private void Awake()
    {
        UpdateClip();
    }

    private void OnEnable()
    {
        UpdateClip();
    }

    private void UpdateClip()
    {
        _source.clip = _clips[RandomHelper.TrueRnd.Next(_clips.Length)];
        _source.Play();
    }
}
