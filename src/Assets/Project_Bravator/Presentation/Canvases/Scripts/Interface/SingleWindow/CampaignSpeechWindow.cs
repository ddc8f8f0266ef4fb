/*
 * Shows a speaker portrait with one randomly chosen, translated phrase whenever the campaign
 * messenger reports an in-game event that carries a speech code. OnEnable subscribes to the
 * messenger, and InGameEventAppeared looks up the event model and hands it to ShowSpeaker.
 * ShowSpeaker resolves the speech model, stops the speech coroutine held in _currentSpeech and
 * starts a new one, so only the latest speech keeps animating. The coroutine waits for an optional
 * start delay, scales the text container in, holds it, scales it out along the same curve, then
 * calls Hide to deactivate the window and restore scales.
 */
using System.Collections;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using Bravator.Core.Helpers;
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;

public class CampaignSpeechWindow: MonoBehaviour
{
    [SerializeField]
    private SpeakerPrefab _speaker;

    [SerializeField]
    private TextMeshProUGUI _text;

    [SerializeField]
    private Transform _window;

    [SerializeField]
    private Transform _textContainer;

    /// <summary>
    /// Handle to the running speech coroutine, kept so the next ShowSpeaker can stop it before
    /// starting another.
    /// </summary>
    private IEnumerator _currentSpeech;

    private void OnEnable()
    {
        CampaignScope.CampaignMessenger.OnInGameEventAppeared += InGameEventAppeared;
    }

    private void OnDisable()
    {
        // Unsubscribing is skipped when the messenger is already null at disable time.
        if (CampaignScope.CampaignMessenger != null)
        {
            CampaignScope.CampaignMessenger.OnInGameEventAppeared -= InGameEventAppeared;
        }
    }

    private void InGameEventAppeared(object sender, InGameEventAppearedEventArgs e)
    {
        var eventModel = GlobalScope.GameDataManager.InGameEvents.GetItem(e.InGameEventCode);
        // Events whose SpeechCode is null or empty show nothing.
        if (!string.IsNullOrEmpty(eventModel.SpeechCode))
        {
            ShowSpeaker(eventModel);
        }
    }

    public void ShowSpeaker(InGameEventModel eventModel)
    {
        SpeechModel speechModel = GameDataManager.Instance.Speeches.GetItem(eventModel.SpeechCode);

        if (_currentSpeech != null)
        {
            // A stopped speech leaves the window and text scale wherever its animation was; the
            // new coroutine only resets them once its start delay has passed.
            StopCoroutine(_currentSpeech);
            }
        // The second argument is the hold time between scale-in and scale-out, not the scale
        // animation length, which the coroutine reads from SpeechScaleAnimationTime.
        _currentSpeech     = ActivateSpeaker(speechModel.SpeechStartDelay, GameDataManager.Instance.UiSettings.SpeechAnimationTime, speechModel);
        StartCoroutine(_currentSpeech);
    }

    private void Hide()
    {
        _window.gameObject.SetActive(false);
        // Restores full scale so the next speech starts from a known state.
        _speaker.transform.localScale        = Vector3.one;
        _textContainer.transform.localScale  = Vector3.one;
    }

    private IEnumerator ActivateSpeaker(float startDelay, float delay, SpeechModel model)
    {
        if (startDelay > 0)
        {
            yield return new WaitForSeconds(startDelay);
        }

        _window.gameObject.SetActive(true);
        _speaker.PlaySpeakerAnimation(model.SpeakerFaceCode);
        // Random.Next(n) returns an index from 0 to n-1, so each phrase has an equal chance.
        string phrase = model.Phrases[RandomHelper.TrueRnd.Next(model.Phrases.Length)];
        _text.text = LocalizationDataManager.Translate(phrase);

        float showTimer = GameDataManager.Instance.UiSettings.SpeechScaleAnimationTime;
        float time      = 0f;
        float t         = 0f;
        // Scale-in eases out as sin(t·π/2) with t = time / showTimer; e.g. showTimer 0.5 s and
        // time 0.25 s give t 0.5 and scale about 0.71.
        while (t < 1f)
        {
            t                             = time / showTimer;
            float currentScaleSlowdown    = Mathf.Lerp(0f, 1f, Mathf.Sin(t * Mathf.PI / 2f));
            _textContainer.localScale     = Vector3.one * currentScaleSlowdown;
            float tick                    = Time.deltaTime;
            // Waits about one frame and advances time by that frame's measured delta.
            yield return new WaitForSeconds(tick);
            time += tick;
        }

        yield return new WaitForSeconds(delay);

        // Scale-out runs time back down from its final scale-in value to zero, replaying the same
        // curve in reverse.
        while (time > 0f)
        {
            t                             = time / showTimer;
            float scaleSlowdown           = Mathf.Lerp(0f, 1f, Mathf.Sin(t * Mathf.PI / 2f));
            _textContainer.localScale     = Vector3.one * scaleSlowdown;

            float tick                    = Time.deltaTime;
            yield return new WaitForSeconds(tick);
            time -= tick;
        }

        Hide();
    }
}
