/*
 * Mission consumer given the Vault that was opened.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionVaultOpenedConsumer : IMissionConsumer
    {
        void OnMissionVaultOpened(Vault vault);
    }
}
