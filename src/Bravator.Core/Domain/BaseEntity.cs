/*
 * Gives entities a Guid identity and one-time disposal. Equality compares only Id, and Dispose
 * runs the Disposed hook at most once.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;

namespace Bravator.Core.Domain
{
    public abstract class BaseEntity : IEntity, IDisposableConsumer
    {
        protected BaseEntity() : this(Guid.NewGuid())
        {
        }

        protected BaseEntity(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        public virtual Point Location { get; protected set; }

        public bool IsDisposing { get; private set; }

        public bool Equals(IEntity other)
        {
            return other != null && Id == other.Id;
        }

        public void Dispose()
        {
            // IsDisposing is set before Disposed runs, so a second or re-entrant Dispose call
            // returns here and the hook never runs twice.
            if (IsDisposing)
            {
                return;
            }
            IsDisposing = true;
            Disposed();
        }

        protected virtual void Disposed()
        {
        }
    }
}
