/*
 * Boss unit that also raises events when it hides and unhides.
 */
using System;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IRegularBossUnit : IBravatorBossUnit
    {
        event Action OnHided;
        event Action OnUnHided;
    }
}
