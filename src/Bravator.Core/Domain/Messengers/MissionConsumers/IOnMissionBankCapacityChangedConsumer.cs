/*
 * Mission consumer notified, without arguments, when bank capacity changes.
 */
namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionBankCapacityChangedConsumer : IMissionConsumer
    {
        void OnBankCapacityChanged();
    }
}
