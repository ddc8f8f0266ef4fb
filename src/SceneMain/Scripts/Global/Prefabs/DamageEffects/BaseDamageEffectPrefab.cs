/*
 * Base for reusable damage effect views, bound by Init and ended by OnEnded.
 */
using Global;
using Bravator.Core.Domain.DamageEffect;

public abstract class BaseDamageEffectPrefab : ReusableEntityPrefab, IDamageEffectPrefab
{
    public abstract void Init(IDamageEffect effect);
    public abstract void OnEnded();
}
