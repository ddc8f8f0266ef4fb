/*
 * Wonder that is linked to a building, readable through this interface.
 */
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Wonders
{
    public interface IWonderWithBuilding : IWonder
    {
        IBuilding Building { get; }
    }
}
