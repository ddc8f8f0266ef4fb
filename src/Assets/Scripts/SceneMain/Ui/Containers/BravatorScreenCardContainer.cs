/*
 * Shows a timed preview of each card the Bravator side plays. The card spawns near the centre of
 * the screen, and once removed the base container sends it toward the Bravator deck on the player
 * bar. OnMissionInit must run first, because it is the only place the handler is subscribed.
 */
using Assets.Scripts.SceneMain.Prefabs.Ui;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.GameData;
using SceneMain.Helpers;
using UnityEngine;

public class BravatorScreenCardContainer : BaseScreenCardsContainer
{
    /// <summary>
    /// The base class moves removed previews here. The property is read on each access, so it
    /// follows the deck's current position.
    /// </summary>
    protected override Vector3 TargetAfterRemove => SceneMain.MainController.Instance.UiController.PlayerBarBravatorDeck.position;

    public override void OnMissionInit()
    {
        Core.MissionEnvironment.MissionMessenger.OnBravatorCardPlayed += this.OnBravatorCardPlayed;
    }

    private void OnBravatorCardPlayed(object sender, CardPlayedEventArgs e)
    {
        if (!Core.MissionEnvironment.IsActive)
        {
            return;
        }

        // Picks a random point in the middle tenth of each screen axis; on a 1920-wide screen, x
        // falls between 864 and 1056.
        var x = Screen.width * Random.Range(0.45f, 0.55f);
        var y = Screen.height * Random.Range(0.45f, 0.55f);
        var spawnPosition = SceneMain.MainController.Instance.Camera2DController.GetWorldToScreenPoint(new Vector3(x, y));

        ShowCardPreview(e.MissionCard, spawnPosition, GameDataManager.Instance.UiSettings.BravatorScreenCardContainerPreviewTimeSec);
    }
}
