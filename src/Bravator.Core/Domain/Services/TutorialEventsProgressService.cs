/*
 * Records passed tutorial events by code in the unsealed list of a progress save, and saves after
 * each new pass.
 */
using Bravator.Core.Utils;

namespace Bravator.Core.Domain.Services
{
    public class TutorialEventsProgressService
    {
        private readonly ProgressStorage _storage;

        public TutorialEventsProgressService(ILocalStorage localStorage, string key)
        {
            _storage = new ProgressStorage(localStorage, key);
        }

        public bool IsPassed(string tutorialEventCode) => _storage.Model.Unsealed.Contains(tutorialEventCode);

        public void Pass(string tutorialEventCode)
        {
            // Empty codes and already passed events are ignored, so each code is stored once.
            if (string.IsNullOrEmpty(tutorialEventCode) || IsPassed(tutorialEventCode))
            {
                return;
            }

            _storage.Model.Unsealed.Add(tutorialEventCode);
            _storage.Save();
        }

        public void Reset()
        {
            _storage.Reset();
        }
    }
}
