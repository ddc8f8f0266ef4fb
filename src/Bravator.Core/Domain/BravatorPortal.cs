/*
 * Marks a portal at a grid location. Activate only raises OnPortalActivated and leaves the
 * response to subscribers.
 */
using System;
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class BravatorPortal
    {
        public BravatorPortal(Point location)
        {
            Location = location;
        }

        public event Action OnPortalActivated;

        public Point Location { get; }

        public void Activate()
        {
            OnPortalActivated?.Invoke();
        }
    }
}
