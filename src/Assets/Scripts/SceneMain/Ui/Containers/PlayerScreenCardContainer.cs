/*
 * Reacts to cards added to the player during a mission. A card headed for the deck is previewed on
 * screen for a configured time; any other card flies straight to the discard pile. Events that
 * arrive while the mission environment is inactive are ignored.
 */
using Assets.Scripts.SceneMain.Prefabs.Ui;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.Helpers;
using UnityEngine;
using Utils;

public class PlayerScreenCardContainer : BaseScreenCardsContainer
{
    protected override Vector3 TargetAfterRemove => SceneMain.MainController.Instance.UiController.CardDeck.position;

    public override void OnMissionInit()
    {
        Core.MissionEnvironment.MissionMessenger.OnCardAdded += this.OnCardAdded;
    }

    private void OnCardAdded(object sender, CardAddedEventArgs e)
    {
        if (!Core.MissionEnvironment.IsActive)
        {
            return;
        }

        var x = Screen.width * Random.Range(0.45f, 0.55f);
        var y = Screen.height * Random.Range(0.45f, 0.55f);

        // A card tied to a map location spawns at that map point. Without one, it spawns at a
        // random spot between 45% and 55% of the screen width and height.
        var spawnPosition = e.Location != null ? (Vector3)Map2DHelper.ConvertToMapPoint(e.Location.Value) : MainController.Instance.Camera2DController.GetWorldToScreenPoint(new Vector3(x, y));
        // The playable card is taken from mission data by the id carried in the event, not from
        // the event itself.
        var card = Core.MissionEnvironment.MissionDataManager.MissionCards[e.MissionCardId];

        // When ToDeck is false, no preview is shown and the card is animated to the discard pile
        // instead.
        if (e.ToDeck)
        {
            ShowCardPreview(card, spawnPosition, GameDataManager.Instance.UiSettings.PlayerScreenCardContainerPreviewTimeSec);
        }
        else
        {
            MoveCardToDiscard(card);
        }
    }

    private void MoveCardToDiscard(IPlayableCard card)
    {
        MoveCardToTarget(card, SceneMain.MainController.Instance.UiController.DiscardDeck.position);
    }
}
