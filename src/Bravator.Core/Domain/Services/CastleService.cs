/*
 * Keeps a mutable dictionary of Castle objects keyed by Guid.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Domain.Services
{
    public class CastleService
    {
        public Dictionary<Guid, Castle> Castles { get; } = new Dictionary<Guid, Castle>();
    }
}
