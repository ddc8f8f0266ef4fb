/*
 * Passes the IDamageEffect that became active to handlers, as a single read-only reference set on
 * construction.
 */
using System;
using Bravator.Core.Domain.DamageEffect;

namespace Bravator.Core.Domain.EventArguments
{
    public class DamageEffectActivatedEventArgs : EventArgs
    {
        public IDamageEffect DamageEffect { get; }

        public DamageEffectActivatedEventArgs(IDamageEffect damageEffect)
        {
            DamageEffect = damageEffect;
        }
    }
}
