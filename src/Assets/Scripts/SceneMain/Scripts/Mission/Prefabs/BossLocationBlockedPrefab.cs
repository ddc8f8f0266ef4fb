/*
 * Fades a sprite out and then turns its GameObject off, or snaps it back to full opacity and shows
 * it; both calls cancel any fade already running, which is tracked in _hideAnimation.
 */
using System.Collections;
using UnityEngine;
using Utils.Extensions;

public class BossLocationBlockedPrefab : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _image;
    [SerializeField] private float _hideTime;
    private IEnumerator _hideAnimation;

    public void Hide()
    {
        if (_hideAnimation != null)
        {
            StopCoroutine(_hideAnimation);
        }

        _hideAnimation = HideImage();
        StartCoroutine(_hideAnimation);
    }

    public void Show()
    {
        if (_hideAnimation != null)
        {
            StopCoroutine(_hideAnimation);
            _hideAnimation = null;
        }

        _image.ChangeSpriteRendererAlpha(1f);
        gameObject.SetActive(true);
    }

    private IEnumerator HideImage()
    {
        var timer = _hideTime;
        // With _hideTime 2 and 1 second left, value is 0.5 and SmoothStep gives alpha 0.5; a
        // _hideTime of zero skips the loop and hides at once.
        while (timer > 0)
        {
            var value = timer / _hideTime;
            var alpha = Mathf.SmoothStep(1f, 0f, 1f - value);
            _image.ChangeSpriteRendererAlpha(alpha);

            timer -= Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        gameObject.SetActive(false);
    }
}
