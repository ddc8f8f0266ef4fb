/*
 * Exposes the list of wonders in the mission.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Wonders;

namespace Bravator.Core.Domain.Services
{
    public interface IWonderService
    {
        List<IWonder> Wonders { get; }
    }
}
