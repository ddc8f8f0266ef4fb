using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface ICollectableWonderTarget
    {
        WonderType WonderType { get; }
    }
}
