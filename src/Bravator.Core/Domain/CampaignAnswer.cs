/*
 * Wraps a Reward as a question answer, exposing it through IAnswer and taking the description key
 * from the reward's model.
 */
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain
{
    public class CampaignAnswer : IAnswer
    {
        public Reward Reward { get; }
        IReward IAnswer.Reward => Reward;
        public string DescriptionKey => Reward.Model.AnswerActionDescriptionTranslation;

        public CampaignAnswer(Reward reward)
        {
            Reward = reward;
        }
    }
}
