/*
 * Wonder that also gives a title translation and a sequence of attack targets.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Wonders
{
    public interface IAttackWonder : IWonder
    {
        string TitleTranslation { get; }
        IEnumerable<IAttackWonderTarget> GetAttackWonderTargets();
    }
}
