/*
 * Tracks which card codes have been unsealed and which of those have also been revealed, keeping
 * both lists in a ProgressStorage built from local storage and a key. A code must be unsealed
 * before it can be revealed. Each successful change is saved right away, and Reset clears progress
 * through the storage.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Utils;

namespace Bravator.Core.Domain.Services
{
    public class CardsProgressService
    {
        private readonly ProgressStorage _storage;

        public CardsProgressService(ILocalStorage localStorage, string key)
        {
            _storage = new ProgressStorage(localStorage, key);
        }

        public IReadOnlyList<string> UnsealedCodes => _storage.Model.Unsealed;

        public bool IsUnsealed(string code) => _storage.Model.Unsealed.Contains(code);

        public bool IsSealed(string code) => !IsUnsealed(code);

        public bool Unseal(string code)
        {
            // Null, empty or repeated codes return false without saving, so each code appears in
            // Unsealed at most once.
            if (string.IsNullOrEmpty(code) || IsUnsealed(code))
            {
                return false;
            }

            _storage.Model.Unsealed.Add(code);
            _storage.Save();
            return true;
        }

        public bool NeedsReveal(string code) => IsUnsealed(code) && !_storage.Model.Revealed.Contains(code);

        public bool SomeItemsNeedsReveal() => _storage.Model.Unsealed.Any(NeedsReveal);

        public void Reveal(string code)
        {
            // A code that is still sealed or already revealed is ignored, and nothing is saved.
            if (!NeedsReveal(code))
            {
                return;
            }

            _storage.Model.Revealed.Add(code);
            _storage.Save();
        }

        public void Reset()
        {
            _storage.Reset();
        }
    }
}
