/*
 * Tells a damage effect's scene prefab that the effect has ended; disposal is accepted and
 * ignored.
 */
using Bravator.Core.Domain.Interfaces.Mediators;

namespace SceneMain.Mediators
{
    public class DamageEffectEventMediator : IDamageEffectEventMediator
    {
        private readonly BaseDamageEffectPrefab _damageEffectPrefab;

        public DamageEffectEventMediator(BaseDamageEffectPrefab prefab)
        {
            _damageEffectPrefab = prefab;
        }

        public void EffectEnded()
        {
            _damageEffectPrefab.OnEnded();
        }

        public void OnDisposed()
        {
        }
    }
}
