/*
 * A window card that shows a single card looked up by its code in the game data cards.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace SceneMain.Prefabs
{
    public class UnsealedWindowCardPrefab : BaseWindowCardPrefab
    {
        public void Init(WindowCardsViewerPrefab windowCardsViewerPrefab, string cardCode)
        {
            InitInner(windowCardsViewerPrefab);
            InitCardPrefab(cardCode);
        }

        /// <summary>
        /// The card code must exist in GameDataManager.Cards for the lookup to give a model.
        /// </summary>
        private void InitCardPrefab(string code)
        {
            var cardModel = GlobalScope.GameDataManager.Cards.GetItem(code);
            CardPrefab.Init(cardModel);
        }
    }
}
