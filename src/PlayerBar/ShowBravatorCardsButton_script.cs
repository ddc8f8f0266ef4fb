/*
 * Deck button for bravator cards, shown only while a mission is active.
 */
using System.Linq;
using SceneMain.Windows;
using SelectMenu;
namespace PlayerBar {
    public class ShowBravatorCardsButton : ShowDeckButton {
        /// <summary>
        /// Toggles the window: hides the cards window if it is visible, otherwise hides any map
        /// viewer and shows the bravator cards.
        /// </summary>
        public override void ShowHideCards() {
            if (ShowCardsWindow.Instance.IsVisible) {
                ShowCardsWindow.Instance.HideWindow();
            } else {
                MapViewer.Instance?.Hide();
                ShowCardsWindow.Instance.ShowBravatorCards();
            }
        }

        protected override int GetCardsAmount() {
            // A null MissionService means no mission is set up, so bravator cards are counted from
            // the campaign. Otherwise the mission's own list is counted.
            if (Core.MissionEnvironment.MissionService == null) {
                return Core.CampaignEnvironment
                    .CampaignService
                    .Campaign
                    .Cards
                    .Count(x => x.Value.CardData.IsBravatorCard);
            }

            return Core.MissionEnvironment.MissionDataManager.BravatorMissionCards.Count;
        }

        protected override bool CanShowButton() {
            return Core.MissionEnvironment.IsActive;
        }
    }
}
