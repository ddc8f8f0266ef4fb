/*
 * Answer option with a description key and the reward it grants.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IAnswer
    {
        string DescriptionKey { get; }
        IReward Reward { get; }
    }
}
