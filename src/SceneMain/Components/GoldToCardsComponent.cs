/*
 * Displays the current max gold and the hand card count every frame. On click it spends all of
 * that gold to redraw the hand through a RedrawTransaction.
 */
using Core;
using Bravator.Core.Domain.Transactions.Cards;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain.Components
{
    [Obsolete]
    public class GoldToCardsComponent : MonoBehaviour
    {
        public Text GoldLabel;
        public Text CardLabel;
        
        public void Update()
        {
            GoldLabel.text = MissionEnvironment.GoldService.CurrentMaxGold.ToString();
            CardLabel.text = MissionEnvironment.PlayerDeckService.CurrentHandCardCount.ToString();
        }

        public void OnClick_ConverGoldToCards()
        {
            var gold = MissionEnvironment.GoldService.CurrentMaxGold;
            // Nothing happens when there is no gold or the redraw service refuses a hand reset.
            // The gold is paid before the transaction runs.
            if(gold > 0 && MissionEnvironment.RedrawService.CanResetHand())
            {
                MissionEnvironment.GoldService.Pay(gold);
                var transaction = new RedrawTransaction();
                MissionEnvironment.TransactionService
                    .Process(transaction);
            }
        }
    }
}
