/*
 * Event payload that carries a buff model, set once when constructed.
 */
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.InGameEventParameters
{
    public class BuffInGameEventParameters : IInGameEventParameters
    {
        public BuffModel BuffModel { get; }

        public BuffInGameEventParameters(BuffModel buffModel)
        {
            BuffModel = buffModel;
        }
    }
}
