/*
 * Base entity contract: a Guid identity plus equality with other entities.
 */
using System;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntity : IEquatable<IEntity>
    {
        Guid Id { get; }
    }
}
