/*
 * Base contract for scene prefabs tied to a domain entity. They can be compared with entities and
 * expose IsDisposing while being torn down.
 */
using Bravator.Core.Domain.Interfaces;
using System;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IEntityPrefab : IEntity, IEquatable<IEntity>
    {
        bool IsDisposing { get; }
    }
}
