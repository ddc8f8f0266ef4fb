/*
 * Asset holding the target light, primary and shadow colours of a colour swap. OnChanged fires
 * from Unity's OnValidate when the asset is edited.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorSwapOutputPreset", menuName = "Bravator/SwapColorOutputPreset", order = 1)]
public class ColorSwapOutputPreset : ScriptableObject, IColorSwapPreset
{
    public Color LightColor;
    public Color PrimaryColor;
    public Color ShadowColor;

    public event Action OnChanged;
    public void OnValidate()
    {
        OnChanged?.Invoke();
    }
}
