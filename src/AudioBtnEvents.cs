/*
 * Plays fixed FMOD one-shot sounds for menu buttons, one on click and one on pointer enter,
 * through parameterless methods that UI events can call.
 */
using System;
using FmodIntegration;
using UnityEngine;

public class AudioBtnEvents : MonoBehaviour
{
    /// <summary>
    /// On each call, a Guid is wrapped in a new FMOD.GUID and passed to FmodHelper.PlayOneShot.
    /// </summary>
    private static readonly Guid _menuClickSoundEventId = new("ca5250cb-b358-4551-9b9e-467f9b03ba4c");
    private static readonly Guid _menuHoverSoundEventId = new("d16d0b21-e3e7-4f02-9c6f-40b217962725");

    public void OnClickAudio()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_menuClickSoundEventId));
    }

    public void OnEnterBtnAudio()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_menuHoverSoundEventId));
    }
}
