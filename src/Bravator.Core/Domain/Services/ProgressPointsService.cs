/*
 * Keeps a saved running count of progress points. An addition is accepted only for a positive
 * amount, a non-negative rarity index and a fraction code that game data knows, and each accepted
 * addition is saved at once.
 */
using Bravator.Core.GameData;
using Bravator.Core.Utils;

namespace Bravator.Core.Domain.Services
{
    public class ProgressPointsService
    {
        private readonly ProgressStorage _storage;
        private readonly IGameDataManager _gameDataManager;

        public ProgressPointsService(ILocalStorage localStorage, string key, IGameDataManager gameDataManager)
        {
            _storage = new ProgressStorage(localStorage, key);
            _gameDataManager = gameDataManager;
        }

        public int ProgressPointsCount => _storage.Model.Count;

        public bool TryAddProgressPoints(int points, string fractionCode, int rareTypeIndex, out int progressPointsCount)
        {
            // The out value is set before the checks, so a rejected call still reports the current
            // count.
            progressPointsCount = ProgressPointsCount;
            // A null fraction code is looked up as an empty string, so the lookup is never passed
            // null.
            if (points <= 0 || rareTypeIndex < 0 || !_gameDataManager.Fractions.HasItem(fractionCode ?? string.Empty))
            {
                return false;
            }

            _storage.Model.Count += points;
            _storage.Save();
            progressPointsCount = ProgressPointsCount;
            return true;
        }

        public void Reset()
        {
            _storage.Reset();
        }
    }
}
