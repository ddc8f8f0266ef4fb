/*
 * Campaign consumer given the code of an added artifact.
 */
namespace Bravator.Core.Domain.Messengers.CampaignConsumers
{
    public interface IOnCampaignArtifactAddedConsumer : ICampaignConsumer
    {
        void OnArtifactAdded(string artifactCode);
    }
}
