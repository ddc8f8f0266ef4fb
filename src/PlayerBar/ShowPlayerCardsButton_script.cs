/*
 * Deck button for the player's non-bravator campaign cards; it is shown whenever any such card
 * exists.
 */
using System.Linq;
using SceneMain.Windows;
using SelectMenu;
namespace PlayerBar {
    public class ShowPlayerCardsButton : ShowDeckButton {
        /// <summary>
        /// Hides the cards window if it is open, otherwise hides any map viewer and shows the
        /// player cards.
        /// </summary>
        public override void ShowHideCards() {
            if (ShowCardsWindow.Instance.IsVisible) {
                ShowCardsWindow.Instance.HideWindow();
            } else {
                MapViewer.Instance?.Hide();
                ShowCardsWindow.Instance.ShowPlayerCards();
            }
        }

        protected override int GetCardsAmount() {
            return Core.CampaignEnvironment
                .CampaignService
                .Campaign
                .Cards
                .Count(x => !x.Value.CardData.IsBravatorCard);
        }

        protected override bool CanShowButton() {
            return true;
        }
    }
}
