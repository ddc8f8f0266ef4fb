using Bravator.Core.Domain.Wonders;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IWonderTarget
    {
        IWonder Wonder { get; }
    }
}
