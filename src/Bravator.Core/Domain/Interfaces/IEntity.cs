using System;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntity : IDisposable
    {
        Guid Id { get; }
        Point Location { get; }
    }
}
