/*
 * Wonder target that can be collected, identified by its wonder type.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface ICollectableWonderTarget : IWonderTarget
    {
        WonderType WonderType { get; }
    }
}
