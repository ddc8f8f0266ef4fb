/*
 * Drives a corruption meter made of a slider, a count label and a level icon. Start registers the
 * object as a tooltip victim and as a campaign messenger consumer, and from then on each
 * corruption update redraws the static value through ShowCurrentValue. ShowProgress instead plays
 * a timed count-up between two values. At each corruption level boundary the count-up stops to
 * pulse the icon, swap its sprite and replay a particle effect. The tooltip text is rebuilt from
 * the current corruption level on every read.
 */
using System;
using System.Collections;
using Global;
using JetBrains.Annotations;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.LocalizationData;
using SceneMain.Prefabs.Interfaces;
using Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Bravator.Core.GameData;
using TMPro;

namespace SceneMain.Prefabs.Ui
{
    public class CorruptionProgressBarPrefab : EntityPrefab, ITooltipVictim, IOnCampaignCorruptionValueUpdatedConsumer, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private TextMeshProUGUI _corruptionCount;
        [SerializeField] private Slider _progress;
        [SerializeField] private Image _corruptionIcon;
        [SerializeField] private Image _barImage;
        [SerializeField] private ParticleSystem _addCorruptionLevelParticle;

        public bool TextUpdateNeeded => false;
        public Vector3 ToolTipPositionOnScreen { get; }
        public Vector3 ToolTipVictimPositionOnScreen { get; }

        /// <summary>
        /// Uses the campaign's current corruption level as an index into the level list, so the
        /// tooltip describes the level in force at hover time.
        /// </summary>
        public TooltipInfo[] Tooltips
        {
            get
            {
                var number = Bravator.Core.Domain.Environments.CampaignScope.CampaignService.Campaign.CorruptionLevel;
                var corruptionLevel = GameDataManager.Instance.CorruptionLevels[number];
                var title = corruptionLevel.TitleTranslation.Translate();
                var description = corruptionLevel.DescriptionTranslation.Translate();

                return new TooltipInfo[] {new TooltipInfo(title, description, false, null)};
            }
        }

        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        /// <summary>
        /// Registering with the campaign messenger is what routes later corruption changes to
        /// OnCorruptionValueUpdated.
        /// </summary>
        public void Start()
        {
            TooltipsWindowController.Instance.RegisterVictim(this);
            Register();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the raw value over the maximum: 30 of 120 sets the slider to 0.25 and the label to
        /// "30 / 120". Casting both values to float keeps the ratio from truncating to 0.
        /// </summary>
        public void ShowCurrentValue()
        {
            var corruptionValue = Core.CampaignEnvironment.CampaignService.Campaign.CorruptionValue;
            var maxCorruptionValue = Core.CampaignEnvironment.CampaignService.Campaign.MaxCorruptionValue;

            var progressbarValue = ((float) corruptionValue) / ((float) maxCorruptionValue);

            _progress.value = progressbarValue;
            _corruptionCount.text = $"{corruptionValue} / {maxCorruptionValue}";
        }

        /// <summary>
        /// The object is activated first because Unity cannot start a coroutine on an inactive
        /// GameObject.
        /// </summary>
        public void ShowProgress(int startExp, int endExp)
        {
            gameObject.SetActive(true);
            StartCoroutine(CorruptionProgressAnimation(startExp, endExp));
        }

        [UsedImplicitly]
        private IEnumerator CorruptionProgressAnimation(int startCorruption, int endCorruption)
        {
            var maxCorruption = Core.CampaignEnvironment.CampaignService.Campaign.MaxCorruptionValue;
            var corruptionLevelCount = GameDataManager.Instance.CorruptionLevels.Count;

            var expInMenu = startCorruption;
            var corruptionIncrement = endCorruption - startCorruption;
            var startProgressBarValue = (float) expInMenu / (float) maxCorruption;
            var endProgressBarValue = (float) endCorruption / (float) maxCorruption;
            var currentCorruptionLevel = Bravator.Core.Domain.Helpers.CorruptionHelper.GetCorruptionLevel(startCorruption, maxCorruption, corruptionLevelCount);

            // The count-up lasts 1.75 seconds of accumulated ticks. Level-up pulses are not
            // included, since t only advances at the bottom of the loop.
            var t = 0f;
            var timer = 1.75f;

            while (t < timer)
            {
                // The pending increment shrinks linearly from the full gain to zero. With a start
                // of 20, an end of 50 and a maximum of 100, halfway through it is 15, so the label
                // reads "35 + 15" and the slider is 0.35.
                var visualExpIncrement = Mathf.RoundToInt(Mathf.Lerp(corruptionIncrement, 0, t / timer));

                var corruptionProgressBarValue = Mathf.Lerp(startProgressBarValue, endProgressBarValue, t / timer);

                var corruption = endCorruption - visualExpIncrement;
                _corruptionCount.text = visualExpIncrement > 0
                    ? $"{corruption} + <color=red>{visualExpIncrement}</color>"
                    : $"{endCorruption}";
                _progress.value = corruptionProgressBarValue;

                // The level is recomputed from the displayed value at each step. A change of level
                // between two steps triggers one pulse.
                var nextCorruptionLevel = Bravator.Core.Domain.Helpers.CorruptionHelper.GetCorruptionLevel(corruption, maxCorruption, corruptionLevelCount);

                if (currentCorruptionLevel != nextCorruptionLevel)
                {
                    currentCorruptionLevel = nextCorruptionLevel;

                    // Level boundaries are spaced evenly by integer division. With a maximum of
                    // 100 and 5 levels the step is 25, so reaching level 2 with an end of 60 snaps
                    // the label to "50 + 10" and the slider to 0.5. At or past the maximum, only
                    // the end value is shown.
                    var expStep = maxCorruption / (corruptionLevelCount - 1);
                    var newVisualExpModule = expStep * currentCorruptionLevel;

                    _corruptionCount.text = newVisualExpModule < maxCorruption
                        ? $"{newVisualExpModule} + <color=red>{endCorruption - expStep * currentCorruptionLevel}</color>"
                        : $"{endCorruption}";
                    _progress.value = Mathf.Lerp(0, 1, (float) newVisualExpModule / maxCorruption);

                    // The pulse length follows the particle system's duration. The icon grows from
                    // 1 to 1.25 over the first half, the sprite is swapped and the particles
                    // restart at the peak, and the icon shrinks back over the second half.
                    var scaleTimer = _addCorruptionLevelParticle.main.duration;
                    var halfScaleTimer = scaleTimer / 2;
                    var scaleTime = 0f;

                    while (scaleTime < scaleTimer)
                    {
                        // The tick is sampled once per pulse, so every pulse step advances by the
                        // same amount. The two inner loops carry scaleTime to the full duration,
                        // so once entered, the outer loop body runs once.
                        var scaleTick = Time.deltaTime;

                        while (scaleTime < halfScaleTimer)
                        {
                            _corruptionIcon.transform.localScale =
                                Vector3.one * Mathf.Lerp(1, 1.25f, scaleTime * (1 / halfScaleTimer));
                            scaleTime += scaleTick;
                            yield return new WaitForSeconds(scaleTick);
                        }

                        var newSprite = AssetBundleLoader.GetSprite(GameDataManager
                            .Instance.CorruptionLevels[currentCorruptionLevel].Image);
                        _corruptionIcon.sprite = newSprite;

                        _addCorruptionLevelParticle.Stop();
                        _addCorruptionLevelParticle.Play();

                        while (scaleTime < scaleTimer)
                        {
                            _corruptionIcon.transform.localScale =
                                Vector3.one * Mathf.Lerp(1, 1.25f, 1 - (scaleTime - halfScaleTimer) *
                                    (1 / halfScaleTimer));
                            scaleTime += scaleTick;
                            yield return new WaitForSeconds(scaleTick);
                        }
                    }
                }

                var tick = Time.deltaTime;
                yield return new WaitForSeconds(tick);
                t += tick;
            }

            // The rounded increment may not reach zero before t passes the timer, so the label is
            // set to the plain end value at the finish.
            _corruptionCount.text = $"{endCorruption}";
        }

        /// <summary>
        /// Reached through the messenger registration made in Register. It shows the new value at
        /// once, with no animation.
        /// </summary>
        public void OnCorruptionValueUpdated()
        {
            ShowCurrentValue();
        }

        public void Register()
        {
            Core.CampaignEnvironment.CampaignMessenger.Register(this);
        }
    }
}
