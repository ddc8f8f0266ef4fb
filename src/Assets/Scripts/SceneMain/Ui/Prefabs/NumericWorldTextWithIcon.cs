/*
 * A world-positioned variant: it moves to the given point, zeroes its anchored offset, then starts
 * the shared rise-and-shrink number animation.
 */
using UnityEngine;

public class NumericWorldTextWithIcon : BaseAnimatedNumberTextWithIcon
{
    public void Show(int value, Sprite icon, Color iconColor, Color textColor, Vector2 worldPosition)
    {
        transform.position = worldPosition;
        RectTransform.anchoredPosition = Vector3.zero;

        Init(value, icon, iconColor, textColor);
    }
}
