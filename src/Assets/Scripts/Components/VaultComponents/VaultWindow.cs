/*
 * Plays a timed, full-screen vault opening: Show takes sprites from the vault's open view when one
 * is found and starts the coroutine, keeping it in _animation. The coroutine clears selection,
 * adds a full input blocker keyed by this instance's ID and lets space skip; it then fades in the
 * start image, colour line, background and optional header while scaling them up, cross-fades to
 * the end image, and fades everything out. CloseInner ends both a finished and a skipped run by
 * hiding the container, removing the blocker and dropping the space handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using SceneMain.Aspects.Analytic;
using SceneMain.Messengers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Object = System.Object;

public class VaultWindow : MonoBehaviour
{
    [SerializeField] private Image _startImage;
    [SerializeField] private Image _startColorLine;
    
    [SerializeField] private Image _endImage;
    [SerializeField] private Image _endColorLine;

    [SerializeField] private GameObject _container;
    
    [SerializeField] private Image _title;
    [SerializeField] private TextMeshProUGUI _titleText;
    [SerializeField] private Image _backImage;
    
    [SerializeField] private CanvasGroup _titleGroup;
    
    [SerializeField] private float _imageSize;
    
    private IEnumerator _animation;
    
    public void Show(float imageTime, IVaultModel vault)
    {
        // If no open view matches the code, the images keep whatever sprites they already had.
        if (GameDataManager.Instance.VaultOpenViews.TryGetItem(vault.VaultOpenViewCode,
            out var vaultOpenView))
        {
            _startImage.sprite = AssetBundleLoader.GetSprite(vaultOpenView.OpenStartImage);
            _endImage.sprite = AssetBundleLoader.GetSprite(vaultOpenView.OpenEndImage);
            var sprite = AssetBundleLoader.GetSprite(vaultOpenView.LinesImage);
            _startColorLine.sprite = sprite;
            _endColorLine.sprite = sprite;
        }
        
        _animation = AnimatedVaultOpenCoroutine(imageTime, vault);
        StartCoroutine(_animation);
    }

    private void SkipAnimation(object sender, EventArgs e)
    {
        // _animation is null once CloseInner has run, so pressing space after the end does
        // nothing.
        if (_animation != null)
        {
            StopCoroutine(_animation);
            CloseInner();
        }
    }

    private IEnumerator AnimatedVaultOpenCoroutine(float imageTime, IVaultModel vault)
    {
        SceneMain.Messengers.GlobalSelectObserver.ClearSelection();
        GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
        
        InputController.Instance.OnSpacePressed += SkipAnimation;

        var startColor = _startImage.color;
        // Both lines take the vault's colour, but its alpha byte is overwritten just below and
        // driven by the animation instead.
        var startLineColor = GetLineColor(vault);
        
        var endColor = _endImage.color;
        var endLineColor = GetLineColor(vault);
        
        var backColor = _backImage.color;
        backColor.a = 0;
        
        startColor.a = 0;
        startLineColor.a = 0;
        
        endColor.a = 0;
        endLineColor.a = 0;

        _startImage.color = startColor;
        _startColorLine.color = startLineColor;
        
        _endImage.color = endColor;
        _endColorLine.color = endLineColor;
        
        _backImage.color = backColor;

        // Header sprite and title text are set only when the vault has a header image; the group
        // starts hidden either way.
        var hasHeader = !string.IsNullOrEmpty(vault.HeaderImage);
        _titleGroup.alpha = 0;
        if (hasHeader)
        {
            _titleGroup.alpha = 0;
            _title.sprite = AssetBundleLoader.GetSprite(vault.HeaderImage);
            _titleText.text = Bravator.Core.LocalizationData.LocalizationDataManager.Translate(vault.WindowTitleTranslation);
        }

        var timer = 0f;
        _container.SetActive(true);
        
        SceneMain.MainController.Instance.AudioController.PlayVaultOpen();

        // Phases by fraction of imageTime: under 0.25 fade in and grow, under 0.5 cross-fade, the
        // rest fade out; with imageTime 2 these span 0–0.5 s, 0.5–1 s and 1–2 s. An imageTime of 0
        // or less skips the loop and closes at once.
        while (timer < imageTime)
        {
            timer += Time.deltaTime;
            
            var part = timer / imageTime;
            
            switch (part)
            {
                case < 0.25f:
                    // SmoothStep eases the alpha while the scale grows linearly from zero to
                    // _imageSize; at part 0.125 both are halfway.
                    var startImageFirstHalfAlpha = Mathf.SmoothStep(0, 1, part * 4);

                    startLineColor.a = startImageFirstHalfAlpha;
                    startColor.a = startImageFirstHalfAlpha;

                    backColor.a = startImageFirstHalfAlpha;
                    _titleGroup.alpha = hasHeader ? startImageFirstHalfAlpha : 0;

                    _startImage.color = startColor;
                    _startColorLine.color = startLineColor;

                    _backImage.color = backColor;
                    
                    var nextScale = Vector3.Lerp(Vector3.zero, Vector3.one * _imageSize, part * 4);
                    _startImage.transform.localScale = nextScale;
                    _title.transform.localScale = nextScale;
                    break;
                
                case < 0.5f:
                    // The end line snaps fully opaque while the start line keeps the alpha it
                    // reached in the first phase.
                    endLineColor.a = 1;
                    _endColorLine.color = endLineColor;
                    
                    var oneScale = Vector3.one * (_imageSize);
                    _endImage.transform.localScale = oneScale;
                    _startImage.transform.localScale = oneScale;
                    _title.transform.localScale = oneScale;
                    
                    // Start and end images cross over, each at alpha 0.5 when part is 0.375.
                    var startImageSecondHalfAlpha = Mathf.SmoothStep(0, 1, 1 - (part - 0.25f) * 4);
                    startColor.a = startImageSecondHalfAlpha;
                    
                    _startImage.color = startColor;
                    
                    var endImageSecondHalfAlpha = Mathf.SmoothStep(0, 1, (part - 0.25f) * 4);
                    endColor.a = endImageSecondHalfAlpha;
                    
                    _endImage.color = endColor;
                    break;

                default:
                    // Everything fades from 1 to 0 over the second half; a last frame that pushes
                    // part past 1 is clamped to 0 by SmoothStep.
                    var endImageThirdHalfAlpha = Mathf.SmoothStep(0, 1, 1 - (part - 0.5f) * 2);
                    
                    startColor.a = endImageThirdHalfAlpha;
                    startLineColor.a = endImageThirdHalfAlpha;
                    
                    endColor.a = endImageThirdHalfAlpha;
                    endLineColor.a = endImageThirdHalfAlpha;
                    
                    backColor.a = endImageThirdHalfAlpha;
                    _titleGroup.alpha = hasHeader ? endImageThirdHalfAlpha : 0;

                    _endImage.color = endColor;
                    _endColorLine.color = endLineColor;

                    _startImage.color = startColor;
                    _startColorLine.color = startLineColor;
                    
                    _backImage.color = backColor;
                    
                    break;
            }
            
            // Waits about one frame's duration; timer then grows by the next frame's deltaTime.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        CloseInner();
    }

    private void CloseInner()
    {
        _animation = null;
        _container.SetActive(false);
        GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
        InputController.Instance.OnSpacePressed -= SkipAnimation;
    }

    private Color GetLineColor(IVaultModel vault)
    {
        // Needs at least four bytes in ColorRgba32, read as red, green, blue and alpha and
        // converted from 0–255 to 0–1.
        return new Color32(vault.ColorRgba32[0],
            vault.ColorRgba32[1],
            vault.ColorRgba32[2],
            vault.ColorRgba32[3]);
    }

    private void OnDestroy()
    {
        // Drops the space handler if the object is destroyed mid-animation, before CloseInner
        // could run.
        InputController.Instance.OnSpacePressed -= SkipAnimation;
    }
}
