/*
 * Asset holding the source colours of a colour swap (light, primary and shadow, two of each) with
 * a range and a fuzziness value. OnChanged fires from Unity's OnValidate when the asset is edited,
 * so listeners can apply the new values.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorSwapInputPreset", menuName = "Bravator/SwapColorInputPreset", order = 1)]
public class ColorSwapInputPreset : ScriptableObject, IColorSwapPreset
{
    public Color LightColorSource1;
    public Color LightColorSource2;
    public Color PrimaryColorSource1;
    public Color PrimaryColorSource2;
    public Color ShadowColorSource1;
    public Color ShadowColorSource2;

    /// <summary>
    /// Both values are limited to 0 to 1 in the inspector.
    /// </summary>
    [Range(0, 1)] public float ColorRange;
    [Range(0, 1)] public float ColorSwapFuzziness;

    public event Action OnChanged;
    public void OnValidate()
    {
        OnChanged?.Invoke();
    }
}
