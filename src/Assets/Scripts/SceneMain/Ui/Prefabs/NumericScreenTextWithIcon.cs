/*
 * A screen-space variant that resets its anchored position to the origin before starting the
 * shared number animation.
 */
using UnityEngine;

public class NumericScreenTextWithIcon : BaseAnimatedNumberTextWithIcon
{
    public void Show(int value, Sprite icon, Color iconColor, Color textColor)
    {
        RectTransform.anchoredPosition = Vector3.zero;
        Init(value, icon, iconColor, textColor);
    }
}
