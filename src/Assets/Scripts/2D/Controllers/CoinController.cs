/*
 * Shows the mission's gold on the HUD: every update reads current gold, capacity and production
 * from the gold service and writes them to the text fields and progress bar. A gold change replays
 * the add animation, and a capacity change restarts a particle effect and refreshes the display at
 * once.
 */
namespace SceneMain
{
    using Bravator.Core.Domain.EventArguments;
    using Bravator.Core.Domain.Messengers.MissionConsumers;

    using Components;

    using UI;
    using UI.Panels;
    using Utils;

    using UnityEngine;
    using UnityEngine.UI;

    using EventHandler = System.EventHandler;

    public class CoinController : MissionMonoBehaviour, IOnMissionBankCapacityChangedConsumer
    {
        public TMPro.TextMeshProUGUI GoldStatusText;
        public TMPro.TextMeshProUGUI GoldProductText;

        public Image CoinsImage;
        public Image CoinsProgressBar;

        public Animator AddEffect;
        public ParticleSystem ChangeCapacityEffect;

        private float _currentGoldPercent = 0f;

        public override void Awake()
        {
            base.Awake();

            Core.MissionEnvironment.MissionMessenger.OnGoldChanged += this.OnGoldChanged;
        }

        protected override void OnUpdate()
        {
            this.CurrentGoldStatusUpdate();
        }

        public void CurrentGoldStatusUpdate()
        {
            // Skipped while the mission is inactive, so the HUD keeps its last values.
            if (!Core.MissionEnvironment.IsActive)
            {
                return;
            }

            var currentGold = Core.MissionEnvironment.GoldService.CurrentGold;
            var currentMaxGold = Core.MissionEnvironment.GoldService.CurrentMaxGold;
            var goldInProduction = Core.MissionEnvironment.GoldService.GoldInProduction;

            // Example: 30 gold of 120 gives 0.25, and the sprite is only reassigned when this
            // ratio changes; a capacity of 0 gives infinity, or NaN with 0 gold, and since NaN
            // never equals itself the sprite is then set every frame.
            float currentGoldPercent = (float)currentGold / currentMaxGold;
            if (this._currentGoldPercent != currentGoldPercent)
            {
                this._currentGoldPercent = currentGoldPercent;
                this.CoinsImage.sprite = ImageHelper.GoldStatusSprite(currentGold);
            }

            this.CoinsProgressBar.fillAmount = Core.MissionEnvironment.GoldService.GoldInProductionFillAmount;
            this.GoldStatusText.text = $"{currentGold}/{currentMaxGold}";
            this.GoldProductText.text = $"+{goldInProduction}";
        }

        public void OnBankCapacityChanged()
        {
            // Calling Stop before Play restarts the effect from the beginning even while it is
            // still running.
            this.ChangeCapacityEffect.Stop();
            this.ChangeCapacityEffect.Play();
            this.CurrentGoldStatusUpdate();
        }

        private void OnGoldChanged(object sender, GoldChangedEventArgs goldChangedEventArgs)
        {
            this.AddEffect.StopPlayback();
            this.AddEffect.Play("CoinAdd");
        }
    }
}
