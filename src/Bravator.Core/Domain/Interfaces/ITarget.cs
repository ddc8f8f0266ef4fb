/*
 * Something that exposes a Unity Vector2 position to aim at.
 */
using UnityEngine;

namespace Bravator.Core.Domain.Interfaces
{
    public interface ITarget
    {
        Vector2 AimPosition { get; }
    }
}
