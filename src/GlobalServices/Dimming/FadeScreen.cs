/*
 * Drives a full-screen image between an opaque and a fully transparent version of one configured
 * colour. Start covers the screen and reads the fade length from game settings. FadeInCoroutine
 * and FadeOutCoroutine play their one-shot sound and then yield the shared Fade routine, which
 * moves the image colour toward the target over the following frames. SetOpaque, SetTransparent
 * and SetTransparentCoroutine jump straight to an end colour, with no sound or timing.
 */
using System;
using System.Collections;
using FmodIntegration;
using Bravator.Core.GameData;
using UnityEngine;
using UnityEngine.UI;

public class FadeScreen : MonoBehaviour
{
    private static readonly Guid _fadeInSoundEventId = new Guid("cb41a3cd-9459-4caa-adeb-155d171b3580");
    private static readonly Guid _fadeOutSoundEventId = new Guid("52e76c33-e9b1-4230-bf6c-3b0b68bda190");
    [SerializeField] private Color _fadeScreenColor;
    [SerializeField] private Image _fadingImage;

    private Color _colorOpaque;
    private Color _colorTransparent;
    private float _fadeDuration;

    private void Start()
    {
        SetupColors();
        // The screen starts covered until a fade-out or SetTransparent clears it.
        _fadingImage.color = _colorOpaque;
        _fadeDuration = GameDataManager.Instance.Settings.FadeScreenTimeSec;
    }

    /// <summary>
    /// Затемняет экран
    /// </summary>
    public IEnumerator FadeInCoroutine()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_fadeInSoundEventId));
        // Yielding the nested enumerator means a caller that started this as a coroutine resumes
        // only after the fade has finished.
        yield return Fade(_colorOpaque);
    }

    /// <summary>
    /// Осветляет экран
    /// </summary>
    public IEnumerator FadeOutCoroutine()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_fadeOutSoundEventId));
        yield return Fade(_colorTransparent);
    }

    public IEnumerator SetTransparentCoroutine()
    {
        SetTransparent();
        // Waits one frame after the instant switch, so it can be chained in a coroutine sequence
        // like the fades.
        yield return null;
    }



    public void SetTransparent()
    {
        _fadingImage.color = _colorTransparent;
    }

    public void SetOpaque()
    {
        _fadingImage.color = _colorOpaque;
    }    
    
    
    /// <summary>
    /// Both colours keep the configured RGB and differ only in alpha, so a fade changes only
    /// transparency.
    /// </summary>
    private void SetupColors()
    {
        _colorOpaque = new Color(_fadeScreenColor.r, _fadeScreenColor.g, _fadeScreenColor.b, 1f);
        _colorTransparent = new Color(_fadeScreenColor.r, _fadeScreenColor.g, _fadeScreenColor.b, 0f);
    }

    private IEnumerator Fade(Color targetColor)
    {
        Color startingColor = _fadingImage.color;
        // The timer starts from the current alpha, so a fade that begins part way takes only the
        // remaining share of the duration. For example, with a 2 s duration and alpha 0.25, fading
        // to opaque starts at 0.5 s and runs about 1.5 s, while fading to transparent starts at
        // 1.5 s and runs about 0.5 s.
        float elapsedTime = targetColor == _colorOpaque
            ? Mathf.Lerp(0.0f, _fadeDuration, _fadingImage.color.a)
            : Mathf.Lerp(_fadeDuration, 0.0f, _fadingImage.color.a);
        // With a zero duration the loop never runs and the colour is left unchanged. Color.Lerp
        // clamps its factor to 1, so the last frame, which overshoots the duration, lands exactly
        // on the target colour.
        while (elapsedTime < _fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            _fadingImage.color = Color.Lerp(startingColor, targetColor, elapsedTime / _fadeDuration);
            yield return null;
        }
    }
}
