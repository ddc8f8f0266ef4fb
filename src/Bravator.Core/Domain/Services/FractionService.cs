/*
 * Keeps each fraction's unlock state and earned experience in a save model. The constructor loads
 * the model, and every change writes it back through local storage. Availability combines the game
 * data fraction list with the saved unlock flag, and demo mode narrows the playable fractions to
 * the default one. It also finds the first card rarity that still has sealed cards for a fraction,
 * asking a caller-supplied callback whether each card is unsealed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models;
using Bravator.Core.Utils;

namespace Bravator.Core.Domain.Services
{
    public class FractionService
    {
        private readonly ILocalStorage _localStorage;
        private readonly IGameDataManager _gameDataManager;
        private readonly Func<string, bool> _isCardUnsealed;
        private FractionSaveModel _model;

        public FractionService(ILocalStorage localStorage, IGameDataManager gameDataManager, Func<string, bool> isCardUnsealed)
        {
            _localStorage = localStorage;
            _gameDataManager = gameDataManager;
            _isCardUnsealed = isCardUnsealed;
            Load();
        }

        private void Load()
        {
            // With no storage, or no saved model, a fresh model is used, so the service works
            // without persistence and Save does nothing.
            _model = _localStorage != null && _localStorage.TryLoad<FractionSaveModel>(SaveModelCode.Fraction, out var model)
                ? model
                : new FractionSaveModel();
            // Covers a loaded model whose dictionary is null.
            _model.Infos ??= new Dictionary<string, FractionInfoSaveModel>();
            var defaultFraction = _gameDataManager.Settings.DefaultFractionCode;
            // The default fraction is added as unlocked only when it has no entry; an existing
            // entry, even a locked one, is left as it is.
            if (!string.IsNullOrEmpty(defaultFraction) && !_model.Infos.ContainsKey(defaultFraction))
            {
                _model.Infos[defaultFraction] = new FractionInfoSaveModel { IsUnlocked = true };
                Save();
            }
        }

        private void Save()
        {
            _localStorage?.Save(SaveModelCode.Fraction, _model);
        }

        private FractionInfoSaveModel GetInfo(string fractionCode)
        {
            // Dictionary lookup throws on a null key, so a null code maps to no info.
            return fractionCode != null && _model.Infos.TryGetValue(fractionCode, out var info) ? info : null;
        }

        public bool IsAvailableFaction(string fractionCode)
        {
            // Null is checked against game data as an empty string; a fraction missing from game
            // data is never available, even if it was saved as unlocked.
            return _gameDataManager.Fractions.HasItem(fractionCode ?? string.Empty) && GetInfo(fractionCode)?.IsUnlocked == true;
        }

        public bool CanPlayFraction(string fractionCode)
        {
            return IsAvailableFaction(fractionCode)
                   && (!_gameDataManager.Settings.IsDemo || fractionCode == _gameDataManager.Settings.DefaultFractionCode);
        }

        public bool TryUnlockFaction(string fractionCode)
        {
            // Returns false for unknown fractions and for ones already unlocked, so true means the
            // state actually changed.
            if (!_gameDataManager.Fractions.HasItem(fractionCode ?? string.Empty) || IsAvailableFaction(fractionCode))
            {
                return false;
            }

            // An existing entry is reused so its experience is kept.
            var info = GetInfo(fractionCode) ?? new FractionInfoSaveModel();
            info.IsUnlocked = true;
            _model.Infos[fractionCode] = info;
            Save();
            return true;
        }

        public int GetFractionExperienceCount(string fractionCode)
        {
            return GetInfo(fractionCode)?.Experience ?? 0;
        }

        public void UpdateFractionsOnCampaignFinished(string fractionCode, int experience)
        {
            if (!_gameDataManager.Fractions.HasItem(fractionCode ?? string.Empty))
            {
                return;
            }

            var info = GetInfo(fractionCode) ?? new FractionInfoSaveModel();
            // Experience adds up across campaigns, e.g. 120 saved plus 30 stores 150.
            info.Experience += experience;
            _model.Infos[fractionCode] = info;
            Save();
        }

        public int GetFractionIndexOfNextCardUnlockRareType(string fractionCode)
        {
            // Bravator cards are left out; the callback decides, per card code, whether a card is
            // still sealed.
            var sealedCards = _gameDataManager.Cards.Values
                .Where(x => x.FractionCode == fractionCode && !x.IsBravatorCard && !_isCardUnsealed(x.Code))
                .ToList();
            // Rarities are scanned in the order Enum.GetValues returns them (ascending value), and
            // the result is a position in that array.
            var rareTypes = (CardRareType[])Enum.GetValues(typeof(CardRareType));
            for (var i = 0; i < rareTypes.Length; i++)
            {
                if (sealedCards.Any(x => x.CardRareType == rareTypes[i]))
                {
                    return i;
                }
            }

            // -1 means the fraction has no sealed non-Bravator card left, or has no such card at
            // all.
            return -1;
        }
    }
}
