/*
 * Event payload that carries the signed change in fatigue, set once when constructed.
 */
namespace Bravator.Core.Domain.InGameEventParameters
{
    public class FatigueChangedInGameEventParameters : IInGameEventParameters
    {
        public int FatigueDifference { get; }

        public FatigueChangedInGameEventParameters(int fatigueDifference)
        {
            FatigueDifference = fatigueDifference;
        }
    }
}
