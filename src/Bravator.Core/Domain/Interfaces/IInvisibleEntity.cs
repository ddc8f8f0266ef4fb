/*
 * Entity that can turn invisible, with an event for invisibility changes.
 */
using System;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IInvisibleEntity
    {
        bool IsInvisible { get; }
        event Action OnInvisibleChanged;
    }
}
