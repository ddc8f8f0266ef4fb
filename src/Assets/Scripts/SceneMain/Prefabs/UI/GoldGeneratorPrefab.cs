/*
 * Shows one gold generator's remaining coins as gold and silver counts, with sprites picked by
 * fill level. OnEnable subscribes to the mission messenger's payout event and to UI mission ticks,
 * and OnDisable undoes both. Ticks refresh the production progress bar. ProcessTick plays the coin
 * animation, redraws the view and reports whether the generator is empty. Init must run before
 * these handlers, since each of them reads the stored generator.
 */
using Global;
using Bravator.Core;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Helpers;
using SceneMain.Messengers;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace SceneMain.Prefabs.Ui
{
    public class GoldGeneratorPrefab : EntityPrefab, IConsumer<UiMissionTickEventArgs, UiEvent>
    {
        /// <summary>
        /// Used both to split a silver generator's count and to scale the silver sprite: 250 silver
        /// shows as 2 gold and 50 silver.
        /// </summary>
        private const int SilverPerGold = 100;
        
        private IGoldGeneratorWithLocation _generator;

        [SerializeField] private TextMeshProUGUI _goldCoinCountText;
       
        [SerializeField] private TextMeshProUGUI _silverCoinCountText;
        
        [SerializeField] private SpriteRenderer _goldImage;
        
        [SerializeField] private SpriteRenderer _silverImage;
        
        [SerializeField] private Image _coinsProgressBar;
        
        [SerializeField] private Animator _addEffect;

        [Tooltip("In ascending order")]
        [SerializeField] private Sprite[] _goldStatusImages;
        
        [SerializeField] private Sprite[] _silverStatusImages;
        
        [SerializeField] private ParticleSystem _goldParticles;

        [SerializeField] private Sprite _coinIcon;

        public void Init(IGoldGeneratorWithLocation generator, Point location)
        {
            _generator = generator;

            UpdateView();
        }

        private void OnEnable()
        {
            Core.MissionEnvironment.MissionMessenger.OnGoldGeneratorPayGold += OnGoldGeneratorPayGold;

            UiMessenger.Instance?.Register(UiEvent.UiMissionTick, this);
        }

        private void OnDisable()
        {
            // The messenger may already be null when the object is disabled, so unsubscribing is
            // guarded.
            if(Core.MissionEnvironment.MissionMessenger != null)
                Core.MissionEnvironment.MissionMessenger.OnGoldGeneratorPayGold -= OnGoldGeneratorPayGold;

            UiMessenger.Instance?.Remove(UiEvent.UiMissionTick, this);
        }

        public void Consume(UiMissionTickEventArgs eventArgs)
        {
            // Once no gold is left, the bar stops following production and keeps its last fill.
            if(_generator.GetGoldLeft() > 0)
                _coinsProgressBar.fillAmount = Core.MissionEnvironment.GoldService.GoldInProductionFillAmount;
        }

        public bool ProcessTick()
        {
            // Whether the animation plays depends on the gold left before the redraw. The returned
            // flag comes from the generator itself.
            if (_generator.GetGoldLeft() > 0)
                PlayEffectAnimation();

            UpdateView();

            return _generator.IsEmpty;
        }
        
        public void UpdateView()
        {
            // Only a silver generator has silver to show. Any other generator shows its gold left
            // and hides the silver part.
            if (_generator is SilverGenerator silverGenerator)
            {
                var currentCoins = silverGenerator.CurrentSilverCount;
                UpdateViewGold(currentCoins / SilverPerGold);
                UpdateViewSilver(currentCoins % SilverPerGold);
            }
            else
            {
                UpdateViewGold(_generator.GetGoldLeft());
                UpdateViewSilver(0);
            }

            // NextDouble returns a value in [0, 1), so each redraw lowers the gold label by an
            // amount in (0, 0.2].
            _goldCoinCountText.transform.localPosition = new Vector2(0, -0.2f * (1 - ((float) RandomHelper.TrueRnd.NextDouble())));

            // Drawing activates the object, so a view that starts inactive is shown by its first
            // Init.
            if(!gameObject.activeSelf) 
                gameObject.SetActive(true);
        }
        
        private void UpdateViewGold(int goldToShow)
        {
            var canShowGold = goldToShow > 0;
            if (canShowGold)
            {
                _goldCoinCountText.text = goldToShow.ToString();
                _goldImage.sprite = GetGoldStatusSprite(goldToShow);
            }
            
            _goldCoinCountText.gameObject.SetActive(canShowGold);
            _goldImage.gameObject.SetActive(canShowGold);
            _goldParticles.gameObject.SetActive(canShowGold);
            // Zero gold hides the label, icon, particles and the progress bar's parent together.
            // Text and sprite are only set for a positive amount.
            _coinsProgressBar.transform.parent.gameObject.SetActive(canShowGold);
        }
        
        private void UpdateViewSilver(int silverToShow)
        {
            var canShowSilver = silverToShow > 0;
            if (canShowSilver)
            {
                _silverCoinCountText.text = silverToShow.ToString();
                _silverImage.sprite = GetSilverStatusSprite(silverToShow);
            }
            
            _silverImage.gameObject.SetActive(canShowSilver);
            _silverCoinCountText.gameObject.SetActive(canShowSilver);
        }

        public void OnGoldGeneratorPayGold(IGoldGeneratorWithLocation goldGenerator)
        {
            // The payout event fires for any generator, so only a matching Id shows the floating
            // "1" with the coin icon at the gold image.
            if (goldGenerator.Id == _generator.Id)
            {
                var worldPoint = _goldImage.transform.position;
                MainController.Instance.WorldTextWithIconController
                    .ShowScreenNumericText(1, _coinIcon, Color.white, Color.red, Color.yellow, worldPoint);
            }
        }

        private Sprite GetGoldStatusSprite(float currentGold)
        {
            var currentMaxGold = Core.MissionEnvironment.GoldService.CurrentMaxGold;
            // Lerp clamps to [0, 1], so gold above the current maximum uses the last sprite. With
            // 5 sprites and 3 of 10 gold, the index is round(4 × 0.3) = 1.
            var progress = Mathf.Lerp(0, 1, currentGold / currentMaxGold);
            var indexToUse = Mathf.RoundToInt((_goldStatusImages.Length - 1) * progress);

            return _goldStatusImages[indexToUse];
        }
        
        private Sprite GetSilverStatusSprite(float currentSilverCount)
        {
            // UpdateView only passes a leftover below 100, so the index stays inside the array.
            // With 4 sprites, 60 silver gives round(3 × 0.6) = 2.
            var progress = currentSilverCount / SilverPerGold;
            var indexToUse = Mathf.RoundToInt((_silverStatusImages.Length - 1) * progress);

            return _silverStatusImages[indexToUse];
        }
        
        private void PlayEffectAnimation()
        {
            if (gameObject.activeSelf)
            {
                _addEffect.StopPlayback();
                _addEffect.Play("CoinAdd");
            }
        }
    }
}
