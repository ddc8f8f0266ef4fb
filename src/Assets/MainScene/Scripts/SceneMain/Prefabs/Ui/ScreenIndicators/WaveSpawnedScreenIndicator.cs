/*
 * Screen indicator that follows the head unit of a spawned wave part and shows the clan's selected
 * sprite. Each tick it re-targets when the head changes, and deactivates itself once the wave part
 * has no head.
 */
using Bravator.Core.GameData;
using System;
using Utils;

namespace SceneMain.Prefabs.Ui
{
    public class WaveSpawnedScreenIndicator : ScreenIndicators.BaseWaveScreenIndicator
    {
        private Guid _headBravatorId;
        private Units.BaseUnitPrefab _unitTarget;

        /// <summary>
        /// Reads the unit's current position, so the indicator tracks the unit as it moves.
        /// </summary>
        protected override UnityEngine.Vector2 TargetPosition => _unitTarget.Position;

        protected override void OnUpdate()
        {
            base.OnUpdate();

            SpawnStateUpdate();
        }

        /// <summary>
        /// Expects the wave part to have a head whose unit the controller can find, since the
        /// head's Id and the unit's Position are read at once.
        /// </summary>
        public void Init(Bravator.Core.Domain.WavePart wavePart)
        {
            _headBravatorId = wavePart.HeadBravator.Id;
            _unitTarget = MainController.Instance.BravatorController.GetWaveBravatorByBravatorId(_headBravatorId);
            base.Init(wavePart, _unitTarget.Position);
            UpdateImage();
            gameObject.SetActive(true);
        }

        private void UpdateImage() => SetWaveLevelImage(WavePart.BravatorSpawnPoint.BravatorClanSpawnInfo.BravatorClanCode);

        private void SpawnStateUpdate()
        {
            // The head is unchanged, so the indicator keeps following the current unit.
            if (WavePart.HeadBravator?.Id == _headBravatorId)
                return;

            if (WavePart.HeadBravator != null)
            {
                _headBravatorId = WavePart.HeadBravator.Id;
                _unitTarget = MainController.Instance.BravatorController.GetWaveBravatorByBravatorId(_headBravatorId);
            }
            else
            {
                Deactivate();
            }
        }

        private void SetWaveLevelImage(string clanCode)
        {
            var selectedImageSpriteName = GameDataManager.Instance.BravatorClans.GetItem(clanCode).SelectedImage;
            Image.sprite = AssetBundleLoader.GetSprite(selectedImageSpriteName, false);
        }
    }
}
