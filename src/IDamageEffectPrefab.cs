/*
 * Contract for a prefab that is initialised with a damage effect and told when that effect ends.
 */
using Bravator.Core.Domain.DamageEffect;
public interface IDamageEffectPrefab {
    void Init(IDamageEffect effect);
    void OnEnded();
}
