/*
 * Drives a VisualEffect by element. Each UpdateEffect first checks the player's element VFX
 * option, which enables or disables the component, and stops if the option is off. Otherwise it
 * picks the asset for the element and applies a preset's particle counts, textures, colour and
 * sizes before playing. If the asset or preset is missing, it clears the asset and stops the
 * effect. Subclasses can override UpdateEffectInner and call UpdateTimeScale.
 */
using Bravator.Core.GameData.Enums;
using UnityEngine;
using UnityEngine.VFX;
using Bravator.VisualEffects;
using Bravator.VisualEffects.SO;
using Utils;

public abstract class ElementVisualEffect : Global.EntityPrefab
{
    [SerializeField] protected VisualEffect VisualEffect;
    public Renderer Renderer { get; private set; }

    public void Awake()
    {
        // Reads the Renderer from the VisualEffect's object, so VisualEffect must already be
        // assigned in the inspector when Awake runs.
        Renderer = VisualEffect.GetComponent<Renderer>();
    }

    public void UpdateEffect(ElementCode element, string presetName)
    {
        if (!TryUpdateVfx())
        {
            return;
        }
        
        // Loaded by name from Resources on every call. A name with no matching asset gives null,
        // which stops the effect.
        var preset = Resources.Load<ElementVfxPreset>(presetName);

        UpdateEffectInner(element, preset);
    }
    
    public void UpdateEffect(ElementCode element, ElementVfxPreset preset)
    {
        if (!TryUpdateVfx())
        {
            return;
        }
        
        UpdateEffectInner(element, preset);
    }

    protected virtual void UpdateEffectInner(ElementCode element, ElementVfxPreset preset)
    {
        VisualEffectAsset vfxAsset = VisualEffectConstants.GetVfxAssetByElement(element);

        if (vfxAsset != null && preset != null)
        {
            VisualEffect.visualEffectAsset = vfxAsset;
            ApplySettings(preset);
            VisualEffect.Play();
        }
        else
        {
            VisualEffect.visualEffectAsset = null;
            VisualEffect.Stop();
        }
    }

    /// <summary>
    /// The same speed is set as the playback rate and as the graph's AnimationSpeed property.
    /// </summary>
    protected void UpdateTimeScale(float speed)
    {
        VisualEffect.playRate = speed;
        VisualEffect.SetFloat(VisualEffectConstants.ShaderIds.AnimationSpeed, speed);
    }

    private void ApplySettings(ElementVfxPreset preset)
    {
        VisualEffect.SetInt(VisualEffectConstants.ShaderIds.LocalParticleCount, preset.LocalParticleCount);
        VisualEffect.SetInt(VisualEffectConstants.ShaderIds.WorldParticleCount, preset.WorldParticleCount);

        VisualEffect.SetTexture(VisualEffectConstants.ShaderIds.LocalTexture, preset.LocalTexture);
        VisualEffect.SetTexture(VisualEffectConstants.ShaderIds.WorldTexture, preset.WorldTexture);

        VisualEffect.SetVector4(VisualEffectConstants.ShaderIds.Color, preset.Color);

        VisualEffect.SetFloat(VisualEffectConstants.ShaderIds.Size, preset.Size);
        VisualEffect.SetFloat(VisualEffectConstants.ShaderIds.SizeOffsetMultiplier, preset.SizeOffsetMultiplier);
        VisualEffect.SetFloat(VisualEffectConstants.ShaderIds.Intensity, preset.Intensity);
    }
    
    /// <summary>
    /// Also sets the component's enabled state, so turning the option off disables the effect even
    /// though the update is skipped.
    /// </summary>
    private bool TryUpdateVfx()
    {
        bool isActive = PlayerOptionsManager.Instance.ElementVfxActive;
        VisualEffect.enabled = isActive;
        return isActive;
    }
}
