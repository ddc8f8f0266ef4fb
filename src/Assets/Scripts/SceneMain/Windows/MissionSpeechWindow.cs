/*
 * Shows a speaker with a random translated phrase when the mission reports an in-game event that
 * has a speech attached. A roll against the speech's appear percent decides whether it plays.
 * ShowSpeaker runs one coroutine at a time and cuts off any running speech first. The coroutine
 * waits the start delay, places the speaker at a random anchor facing inward, scales the speaker
 * and text up, holds, scales them down and hides the window.
 */
using System.Collections;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using Bravator.Core.Helpers;
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SceneMain.Windows
{
    public class MissionSpeechWindow : MonoBehaviour
    {
        private IEnumerator _currentSpeech;

        [SerializeField] private SpeakerPrefab _speaker;
        [SerializeField] private TextMeshProUGUI _text;
        [SerializeField] private Transform[] _speakerPositions;
        [SerializeField] private Transform _window;
        [SerializeField] private Transform _textContainer;

        private void OnEnable()
        {
            // Subscribed only while enabled. OnDisable checks the messenger for null before
            // unsubscribing.
            Core.MissionEnvironment.MissionMessenger.OnInGameEventAppeared += MissionMessenger_OnInGameEventAppeared;
        }

        private void OnDisable()
        {
            if (Core.MissionEnvironment.MissionMessenger != null)
            {
                Core.MissionEnvironment.MissionMessenger.OnInGameEventAppeared -=
                    MissionMessenger_OnInGameEventAppeared;
            }
        }

        private void MissionMessenger_OnInGameEventAppeared(object sender, InGameEventAppearedEventArgs e)
        {
            var inGameEventModel = GlobalScope.GameDataManager.InGameEvents.GetItem(e.InGameEventCode);
            if (!string.IsNullOrEmpty(inGameEventModel.SpeechCode))
            {
                var speechModel = GameDataManager.Instance.Speeches.GetItem(inGameEventModel.SpeechCode);
                // A percent of 100 skips the roll. Otherwise Next(0,100) yields 0–99, so a percent
                // of 30 passes on 30 of the 100 possible values.
                if (speechModel.SpeechAppearPercent == 100 ||
                    RandomHelper.TrueRnd.Next(0, 100) < speechModel.SpeechAppearPercent)
                {
                    ShowSpeaker(speechModel);
                }
            }
        }

        public void ShowSpeaker(SpeechModel speechModel)
        {
            // Stops and hides the running speech so two speeches never overlap.
            if (_currentSpeech != null)
            {
                StopCoroutine(_currentSpeech);
                Hide();
            }

            _currentSpeech = ActivateSpeaker(speechModel.SpeechStartDelay,
                GameDataManager.Instance.UiSettings.SpeechAnimationTime, speechModel);
            StartCoroutine(_currentSpeech);
        }

        private void Hide()
        {
            _window.gameObject.SetActive(false);
            // Resets both scales so the next speech starts from a known state.
            _speaker.transform.localScale = Vector3.one;
            _textContainer.transform.localScale = Vector3.one;
        }

        private IEnumerator ActivateSpeaker(float startDelay, float delay, SpeechModel model)
        {
            if (startDelay > 0)
            {
                yield return new WaitForSeconds(startDelay);
            }

            _window.gameObject.SetActive(true);

            var selectedTransform = _speakerPositions[RandomHelper.TrueRnd.Next(_speakerPositions.Length)];
            _speaker.transform.SetParent(selectedTransform);
            _speaker.transform.localPosition = Vector3.zero;

            _speaker.PlaySpeakerAnimation(model.SpeakerFaceCode);
            var selectedPhrase = model.Phrases[RandomHelper.TrueRnd.Next(model.Phrases.Length)];
            _text.text = LocalizationDataManager.Translate(selectedPhrase);

            // A speaker anchored on the right half of the screen gets a negative x scale, which
            // mirrors it. Abs keeps the result independent of any sign left by an earlier speech.
            var speakerScale = selectedTransform.position.x > Screen.width / 2f
                ? -Mathf.Abs(_speaker.transform.localScale.x)
                : Mathf.Abs(_speaker.transform.localScale.x);

            var finalSpeakerScale = new Vector3(speakerScale, _speaker.transform.localScale.y,
                _speaker.transform.localScale.z);

            var showTimer = GameDataManager.Instance.UiSettings.SpeechScaleAnimationTime;
            var time = 0f;
            var t = 0f;

            // t runs from 0 towards 1 over SpeechScaleAnimationTime with a sine ease. For example,
            // with a time of 0.5 and 0.25 elapsed, t is 0.5 and the scale is sin(π/4) ≈ 0.71.
            while (t < 1)
            {
                t = time / showTimer;
                var scale = Mathf.Lerp(0, 1f, Mathf.Sin(t * Mathf.PI / 2));
                _textContainer.localScale = Vector3.one * scale;
                _speaker.gameObject.transform.localScale = finalSpeakerScale * scale;

                var tick = Time.deltaTime;
                // Waits about one frame and adds that frame's duration to the elapsed time.
                yield return new WaitForSeconds(tick);
                time += tick;
            }

            // Holds at full size for SpeechAnimationTime.
            yield return new WaitForSeconds(delay);

            // Runs the same curve backwards as the elapsed time counts down to zero, shrinking the
            // speaker and text away.
            while (time > 0)
            {
                t = time / showTimer;
                var scale = Mathf.Lerp(0, 1f, Mathf.Sin(t * Mathf.PI / 2));
                _textContainer.localScale = Vector3.one * scale;
                _speaker.gameObject.transform.localScale = finalSpeakerScale * scale;

                var tick = Time.deltaTime;
                yield return new WaitForSeconds(tick);
                time -= tick;
            }

            Hide();
        }
    }
}
