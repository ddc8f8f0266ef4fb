/*
 * Shows a head icon for a wave part, drawn with the clan's image. Each UI tick it tracks the
 * wave's head Bravator while that unit stays hidden in fog. Until Init supplies the wave part,
 * ticks do nothing. When the wave has no head, or the tracked unit is out of fog, the icon
 * unregisters and destroys itself.
 */
using Global;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.Messengers;
using UnityEngine;
using Utils;

public class BravatorHead : EntityPrefab, IConsumer<UiTickEventArgs, UiEvent>
{
    private WavePart _wavePart;
    private SceneMain.Prefabs.Units.BaseUnitPrefab _currentBaseBravator;

    [SerializeField]
    private SpriteRenderer Image;

    public void Init(WavePart wavePart)
    {
        Init();

        _wavePart = wavePart;

        UpdateView(_wavePart.BravatorSpawnPoint.BravatorClanSpawnInfo.BravatorClanCode);
        gameObject.SetActive(true);
    }

    private void Awake()
    {
        // Registration happens in Awake, before Init, so the null wave-part guard in Consume
        // covers any ticks that arrive earlier.
        UiMessenger.Register(UiEvent.UiTick, this);
    }

    public void Consume(UiTickEventArgs eventArgs)
    {
        if (_wavePart == null)
        {
            return;
        }

        // If the tracked unit is missing or dead, the wave part's current head is looked up again.
        // A live unit is checked against the fog instead.
        if (_currentBaseBravator == null || _currentBaseBravator.Unit.AliveState == AliveState.Dead)
        {
            TryGetNewTargetInWavePart();
        }
        else if (!TargetInFog())
        {
            Deactivate();
        }
    }

    public void UpdateView(string clanCode)
    {
        var imageName = GameDataManager.Instance.BravatorClans.GetItem(clanCode).SelectedImage;
        Image.sprite = AssetBundleLoader.GetSprite(imageName);
    }

    private void TryGetNewTargetInWavePart()
    {
        if (_wavePart.HeadBravator == null)
        {
            Deactivate();
        }
        else
        {
            _currentBaseBravator = SceneMain.MainController.Instance.BravatorController.GetWaveBravatorByBravatorId(_wavePart.HeadBravator.Id);
        }
    }

    private bool TargetInFog()
    {
        // Converts the unit's world position to a map point so the fog service can test that cell.
        Bravator.Core.Common.Point point = Bravator.Core.Domain.Helpers.MapHelper.ConvertV3ToPoint(_currentBaseBravator.transform.position);
        return Core.MissionEnvironment.FogService.PointIsFog(point);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        UiMessenger.Remove(UiEvent.UiTick, this);

        // The whole object is destroyed, so an instance is not reused after deactivation.
        Destroy(gameObject);
    }
}
