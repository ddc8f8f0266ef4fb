/*
 * A damage effect of some type that carries its damage info and accepts a mediator to raise events
 * through.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.DamageEffect
{
    public interface IDamageEffect
    {
        DamageEffectType Type { get; }
        IDamageInfo DamageInfo { get; }
        void SetEventsMediator(IDamageEffectEventMediator eventsMediator);
    }
}
