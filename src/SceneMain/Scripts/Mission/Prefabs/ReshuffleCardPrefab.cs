/*
 * Animates one card during a reshuffle. Init sets its sprite and deactivates it in MoveTransform
 * mode. StartFly places the card at the discard deck position and starts a CurveFly built from the
 * deck and offset discard positions. FinishFly then hides the image and raises OnUsed.
 */
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.Prefabs.Interfaces;
using System;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class ReshuffleCardPrefab : Global.EntityPrefab, IReusablePrefab
{
    [SerializeField] private Image _image;
    [SerializeField] private CurveFly _curveFly;
    [SerializeField] private ParticleSystem _cardEffect;

    public event EventHandler<EventArgs> OnUsed;

    public void Init(Sprite sprite)
    {
        _image.sprite = sprite;

        gameObject.Deactivate(GameObjectActivationMode.MoveTransform);
    }

    public void StartFly()
    {
        _cardEffect.Clear();
        _cardEffect.Stop();

        _image.enabled = true;

        var endPosition = MainController.Instance.UiController.CardDeck.position;
        var startPosition = MainController.Instance.UiController.DiscardDeck.position;

        var offsetStartPosition = GameDataManager.Instance.UiSettings.ReshuffleDeckCardFlyTime;
        // The random offset range is read from ReshuffleDeckCardFlyTime; the offset shifts the
        // start on x and tilts the card, so an offset of 0.1 gives 36 degrees.
        var offsetX = UnityEngine.Random.Range(-offsetStartPosition, offsetStartPosition);

        _image.rectTransform.eulerAngles = new Vector3(0, 0, offsetX * 360);

        _curveFly.Init(
            endPosition,
            startPosition + new Vector3(offsetX, 0f),
            GameDataManager.Instance.UiSettings.ReshuffleDeckCardFlyTime,
            0.25f,
            0.15f,
            GameDataManager.Instance.UiSettings.ReshuffleDeckCardOffset,
            FinishFly
            );
        
        // The transform is placed at the discard position after CurveFly is set up.
        transform.position = startPosition;
        
        _cardEffect.Play();
    }

    private void FinishFly()
    {
        _image.enabled = false;
        
        OnUsed?.Invoke(this, EventArgs.Empty);
    }
}
