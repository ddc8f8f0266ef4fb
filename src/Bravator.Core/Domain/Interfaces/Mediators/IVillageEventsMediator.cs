/*
 * Village mediator with callbacks for conversion to a spawn point or to a player village.
 */
namespace Bravator.Core.Domain.Interfaces.Mediators
{
    public interface IVillageEventsMediator : IBaseEntityEventsMediator
    {
        void OnConvertToBravatorSpawnPoint();
        void OnConvertToPlayerVillage();
    }
}
