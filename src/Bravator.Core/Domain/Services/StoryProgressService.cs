/*
 * Tracks story parts through two saved code lists. A part is sealed until its code is in the
 * unsealed list. An unsealed part needs a reveal until its code is also in the revealed list. Each
 * successful Unseal or Reveal saves at once.
 */
using System.Linq;
using Bravator.Core.Utils;

namespace Bravator.Core.Domain.Services
{
    public class StoryProgressService
    {
        private readonly ProgressStorage _storage;

        public StoryProgressService(ILocalStorage localStorage, string key)
        {
            _storage = new ProgressStorage(localStorage, key);
        }

        public bool IsSealed(string storyPartCode) => !_storage.Model.Unsealed.Contains(storyPartCode);

        public bool Unseal(string storyPartCode)
        {
            // Empty codes and codes that are already unsealed return false, so this method never
            // adds a duplicate.
            if (string.IsNullOrEmpty(storyPartCode) || !IsSealed(storyPartCode))
            {
                return false;
            }

            _storage.Model.Unsealed.Add(storyPartCode);
            _storage.Save();
            return true;
        }

        public bool NeedsReveal(string storyPartCode) => !IsSealed(storyPartCode) && !_storage.Model.Revealed.Contains(storyPartCode);

        /// <summary>
        /// Only unsealed codes are checked, because a sealed part can never need a reveal.
        /// </summary>
        public bool SomeItemsNeedsReveal() => _storage.Model.Unsealed.Any(NeedsReveal);

        public void Reveal(string storyPartCode)
        {
            if (!NeedsReveal(storyPartCode))
            {
                return;
            }

            _storage.Model.Revealed.Add(storyPartCode);
            _storage.Save();
        }

        public void Reset()
        {
            _storage.Reset();
        }
    }
}
