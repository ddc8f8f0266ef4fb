/*
 * Pops a number with an icon into view, then shrinks it away over MoveTime seconds. The animation
 * is driven by the UI tick messenger rather than Update. Init registers the tick consumer and
 * Deactivate unregisters it, so an instance receives ticks only while it is animating.
 */
using Global;
using Bravator.Core.Domain.Messengers;
using SceneMain.Messengers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BaseAnimatedNumberTextWithIcon : ReusableEntityPrefab, IConsumer<UiTickEventArgs, UiEvent>
{
    private const float MoveTime = 2f;
    private const float MoveUpDistance = 50f;

    [SerializeField]
    private Image _image;

    [SerializeField]
    private TextMeshProUGUI _text;

    [SerializeField]
    protected RectTransform RectTransform;

    private float _timeToDeactivate;

    public void Consume(UiTickEventArgs eventArgs)
    {
        if (_timeToDeactivate > 0)
        {
            // normTime runs from 0 to 1 over the animation. In the first half the element rises to
            // MoveUpDistance while scaling from 0 to 1; in the second half it scales back to 0.
            // For example, 0.5 s left gives normTime 0.75 and a scale of 0.5.
            var normTime = 1 - _timeToDeactivate / MoveTime;

            if (normTime > 0.5f)
            {
                RectTransform.localScale = Vector3.one * (1 - (normTime - 0.5f) * 2);
            }
            else
            {
                var offsetY = MoveUpDistance * (normTime * 2);
                RectTransform.anchoredPosition = new Vector2(RectTransform.anchoredPosition.x, offsetY);
                RectTransform.localScale = Vector3.one * (normTime * 2);
            }

            _timeToDeactivate -= Time.deltaTime;
        }
        else
        {
            // Reached once the timer is used up; Deactivate also removes this consumer from the
            // tick event.
            Deactivate();
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        UiMessenger.Remove(UiEvent.UiTick, this);
    }

    protected void Init(int value, Sprite icon, Color iconColor, Color textColor)
    {
        Init();

        _image.sprite = icon;
        _image.color = iconColor;

        _text.text = value.ToString();
        _text.color = textColor;

        _timeToDeactivate = MoveTime;
        // Starts at zero scale so the first tick grows it from nothing.
        RectTransform.localScale = Vector3.zero;
        UiMessenger.Register(UiEvent.UiTick, this);
    }
}
