/*
 * Entity with an element that raises an event when the element changes.
 */
using System;

namespace Bravator.Core.Domain
{
    public interface IEntityWithElement
    {
        Element Element { get; }
        event Action OnElementChanged;
    }
}
