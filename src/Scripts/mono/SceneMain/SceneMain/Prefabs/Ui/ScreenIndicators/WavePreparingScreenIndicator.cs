/*
 * Screen indicator for a wave part that is still preparing. It places itself at the wave part's
 * map position, shows the spawning clan's icon and starts a countdown timer for that wave part.
 * Deactivate only hides the object, so the same instance can be initialised again later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs.Ui.ScreenIndicators
{
    public class WavePreparingScreenIndicator : BaseWaveScreenIndicator
    {
        [SerializeField] private WaveTimer waveTimer;
        public Guid WavePartId => WavePart.Id;
        
        public void Init(Bravator.Core.Domain.WavePart wavePart)
        {
            // The domain location is converted into map space before the base class positions the
            // indicator.
            var position = Utils.Map2DHelper.ConvertToMapPoint(wavePart.Location);
            base.Init(wavePart, position);
            
            SetClanImage(wavePart.BravatorSpawnPoint.BravatorClanSpawnInfo.BravatorClanCode);
            waveTimer.Init(wavePart);
            gameObject.SetActive(true);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            gameObject.SetActive(false);
        }

        private void SetClanImage(string clanCode)
        {
            var bravatorClan = Bravator.Core.GameData.GameDataManager.Instance.BravatorClans.GetItem(clanCode);
            Image.sprite = AssetBundleLoader.GetSprite(bravatorClan.IconImage);
        }
    }
}
