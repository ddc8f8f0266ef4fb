/*
 * Holds the mission's wonders in one mutable list that WorldService appends to.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Wonders;

namespace Bravator.Core.Domain.Services
{
    public class WonderService : IWonderService
    {
        public List<IWonder> Wonders { get; } = new List<IWonder>();
    }
}
