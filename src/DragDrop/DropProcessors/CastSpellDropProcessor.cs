/*
 * Untargeted drop processor for spells without spawn targets. On drop it either plays the card
 * directly or first opens a window where cards are preselected, and the card is played from that
 * window's callback.
 */
using JetBrains.Annotations;
using Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.GameData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SceneMain.DragDrop.DropProcessors
{
    public class CastSpellDropProcessor : IDropProcessor
    {
        private readonly MissionCard _missionCard;

        public CastSpellDropProcessor([NotNull] MissionCard missionCard)
        {
            _missionCard = missionCard;
        }


        public bool CanDrop()
        {
            // The cursor changes for every Spell card, even one this method then rejects because
            // it lists spawn targets.
            if (CursorController.Instance != null && _missionCard.CardData.CardType == CardType.Spell)
            {
                CursorState cursorState = _missionCard.CardData.CardType == CardType.Spell ? CursorState.Curse : CursorState.Blood;
                CursorController.Instance.TryChangeState(cursorState);
            }

            // Spells with any CardSpawnTargets are rejected here.
            return _missionCard.CardData.CardType == CardType.Spell && !_missionCard.CardData.CardSpawnTargets.Any();
        }

        public bool CanHover()
        {
            return false;
        }

        public DropResult Drop()
        {
            if (CursorController.Instance != null)
            {
                CursorController.Instance.TryChangeState(CursorState.Default);
            }

            bool requiresPreselection = CardPlayHelper.CardNeedPreselectedCards(
                _missionCard,
                MissionEnvironment.MissionDataManager,
                out int minCount,
                out int maxCount,
                out HashSet<Guid> preselectCards);

            // When preselection is needed, PlayCard is handed to the window as its callback,
            // together with the candidate set and the minCount and maxCount values from the
            // helper, so the card is played only once the window invokes it.
            if (requiresPreselection)
            {
                MainController.Instance.WindowController.ShowMissionCardsPreselectWindow(preselectCards, minCount, maxCount, PlayCard);
            }
            else
            {
                PlayCard();
            }

            // CanPlayCard is false exactly when play was deferred to the preselection window.
            return new DropResult(!requiresPreselection);
        }


        private void PlayCard(HashSet<Guid> preselectedCards = null)
        {
            MainController.Instance.PlayCard(null, null, preselectedCards);
        }
    }
}
