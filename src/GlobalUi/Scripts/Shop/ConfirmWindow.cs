/*
 * Modal confirmation window: ShowWindow stores a callback, fills localized texts, optionally
 * starts a countdown and opens the window. While open it holds a full blocker keyed by its
 * instance ID and listens for Escape. Confirming runs the callback, while cancel, Escape or the
 * countdown reaching zero just close the window. Closing goes through DeactivateWindow, which
 * drops the callback, stops the countdown and undoes the blocker and the Escape subscription.
 */
using System;
using System.Collections;
using Bravator.Core.LocalizationData;
using SceneMain.Messengers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class ConfirmWindow : MonoBehaviour
{
    [SerializeField] private Button _confirmButton;
    [SerializeField] private Button _cancelButton;
    [SerializeField] private TextMeshProUGUI _title;
    [SerializeField] private TextMeshProUGUI _description;
    [SerializeField] private GameObject _window;

    private IEnumerator _currentAutoCancelAnimation;
    private Action _actionOnContinue;

    private void Start()
    {
        _confirmButton.onClick.AddListener(Confirm);
        _cancelButton.onClick.AddListener(Cancel);
    }

    public void ShowWindow(string titleKey, string descriptionKey, Action actionOnContinue, float? timeToCancel = null)
    {
        _actionOnContinue = actionOnContinue;
        UpdateText(titleKey, descriptionKey);
        if (timeToCancel != null)
        {
            // Stops a countdown left from an earlier call so only one coroutine edits the
            // description.
            if (_currentAutoCancelAnimation != null)
            {
                StopCoroutine(_currentAutoCancelAnimation);
            }

            _currentAutoCancelAnimation = ShowConfirmWindowWithAutoCancel(descriptionKey, timeToCancel.Value);
            StartCoroutine(_currentAutoCancelAnimation);
        }

        ActivateWindow();
    }

    private void UpdateText(string titleKey, string descriptionKey)
    {
        // An empty or null key hides that text element and leaves its old text untouched.
        var isTitleActive = !string.IsNullOrEmpty(titleKey);
        var isDescriptionActive = !string.IsNullOrEmpty(descriptionKey);

        if (isTitleActive)
        {
            _title.text = LocalizationDataManager.Translate(titleKey);
        }

        if (isDescriptionActive)
        {
            _description.text = LocalizationDataManager.Translate(descriptionKey);
        }

        _title.gameObject.SetActive(isTitleActive);
        _description.gameObject.SetActive(isDescriptionActive);
    }

    private void Confirm()
    {
        // The callback runs before DeactivateWindow, which clears it.
        _actionOnContinue?.Invoke();

        DeactivateWindow();
    }

    private void Cancel()
    {
        DeactivateWindow();
    }

    private void OnEscapePressed(object sender, EventArgs e)
    {
        Cancel();
    }

    private void ActivateWindow()
    {
        _window.SetActive(true);

        GlobalBlockerObserver.Instance.AddFullBlocker(GetInstanceID());
        InputController.Instance.OnEscapePressed += OnEscapePressed;
    }

    private void DeactivateWindow()
    {
        _actionOnContinue = null;

        if (_currentAutoCancelAnimation != null)
        {
            StopCoroutine(_currentAutoCancelAnimation);
            _currentAutoCancelAnimation = null;
        }

        GlobalBlockerObserver.Instance.RemoveBlocker(GetInstanceID());
        _window.SetActive(false);
        InputController.Instance.OnEscapePressed -= OnEscapePressed;
    }

    private IEnumerator ShowConfirmWindowWithAutoCancel(string descriptionKey, float timeToCancel)
    {
        // The translated description acts as a format string whose first placeholder gets the
        // remaining seconds to one decimal; with 5 seconds and a 0.1-second frame it shows 4.9
        // first.
        var descriptionText = LocalizationDataManager.Translate(descriptionKey);
        var timer = timeToCancel;
        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            _description.text = string.Format(descriptionText, timer.ToString("0.0"));
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Reaching zero counts as a cancel, so the callback is not run.
        Cancel();
    }
}
