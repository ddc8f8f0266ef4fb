using Bravator.Core.Domain.Environments;

namespace Bravator.Core.Domain.Services
{
    public class BravatorDeckService
    {
        private readonly IMissionDataManager _missionDataManager;
        private readonly WaveService _waveService;

        public BravatorDeckService(IMissionDataManager missionDataManager, WaveService waveService)
        {
            _missionDataManager = missionDataManager;
            _waveService = waveService;
        }

        public int GetWaveNumberWhenCardWillBePlayed(MissionCard card)
        {
            var index = _missionDataManager.BravatorHandCards.IndexOf(card.Id);
            if (index < 0)
            {
                index = _missionDataManager.BravatorHandCards.Count;
            }

            return _waveService.SpawnedWaves.Count + index + 1;
        }
    }
}
