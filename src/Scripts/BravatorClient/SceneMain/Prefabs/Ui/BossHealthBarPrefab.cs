using System.Collections;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.UtilComponents;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs.Ui
{
    public class BossHealthBarPrefab : MonoBehaviour
    {
        [SerializeField] private Image _currentHealth;
        [SerializeField] private TMPro.TextMeshProUGUI _bossName;
        [SerializeField] private RectTransform _separatorContainer;
        [SerializeField] private GameObject _separatorPrefab;
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private ImagesGrayscaleComponent _grayscaleComponent;

        private Coroutine _appearCoroutine;
        private IBravatorBossUnit _boss;

        /// <summary>
        /// Sets the name, builds health separators for the current boss config, then hides the bar
        /// until AppearWithFade or ForceAppear raises its alpha.
        /// </summary>
        public void Init(IBravatorBossUnit boss)
        {
            _boss = boss;
            var bossModel = Bravator.Core.Domain.Environments.GlobalScope.GameDataManager.Orxes.GetItem(boss.Data.Code);
            _bossName.text = LocalizationDataManager.Translate(bossModel.TitleTranslation);

            var bossConfig = Core.MissionEnvironment.BossService.BossModel;
            InitSeparators(bossConfig);

            UpdateTransparency(0);
        }

        public void UpdateHealthFillAmount(int currentHealth, int maxHealth)
        {
            // Fill is the remaining share of health, e.g. 300 of 1200 gives 0.25.
            _currentHealth.fillAmount = (float)currentHealth / maxHealth;
        }

        public void UpdateView()
        {
            _grayscaleComponent.enabled = BossIsHiding();
        }

        public void SetGrayscaleActive(bool value) => _grayscaleComponent.enabled = value;

        public void AppearWithFade(float secondsToAppear)
        {
            // Space skips the fade. The handler is removed both here on skip and when the
            // coroutine finishes, so a later press does nothing.
            InputController.Instance.OnSpacePressed += ForceAppear;
            _appearCoroutine = StartCoroutine(AppearFade(secondsToAppear));
        }

        private void ForceAppear(object sender, System.EventArgs e)
        {
            // A null coroutine means the fade already finished and unsubscribed.
            if (_appearCoroutine != null)
            {
                StopCoroutine(_appearCoroutine);
                UpdateTransparency(1);
                SetGrayscaleActive(BossIsHiding());
                InputController.Instance.OnSpacePressed -= ForceAppear;
            }
        }

        private bool BossIsHiding()
        {
            return !Core.MissionEnvironment.TargetObserver.TargetExists(_boss);
        }

        private IEnumerator AppearFade(float secondsToAppear)
        {
            // Grayscale is decided once at fade start, from whether the boss is currently a
            // target.
            SetGrayscaleActive(BossIsHiding());
            float elapsedTime = 0f;

            while (elapsedTime < secondsToAppear)
            {
                elapsedTime += Time.deltaTime;
                // Mathf.SmoothStep clamps t to 0..1, so overshooting elapsed time on the last
                // frame still ends at alpha 1.
                var alpha = Mathf.SmoothStep(0f, 1f, elapsedTime / secondsToAppear);
                UpdateTransparency(alpha);
                yield return null;
            }

            InputController.Instance.OnSpacePressed -= ForceAppear;
            _appearCoroutine = null;
        }

        /// <summary>
        /// Only Wave bosses get separators; other boss types leave the container empty.
        /// </summary>
        private void InitSeparators(BravatorBossModel bossModel)
        {
            switch ((BossType)bossModel.Type)
            {
                case BossType.Wave:
                {
                    var partHealthPercentage = int.Parse(bossModel.Settings["HealthPercentOnStep"]);
                    // One separator between each pair of health steps, e.g. 25 gives ceil(4) - 1 =
                    // 3, and 30 gives ceil(3.33) - 1 = 3.
                    var separators = Mathf.Ceil(100f / partHealthPercentage) - 1;
                    // Step width in container units, e.g. a 400 wide container at 25 percent gives
                    // 100.
                    var offsetX = _separatorContainer.sizeDelta.x / 100 * partHealthPercentage;
                    var offset = 0f;
                    for (int index = 0; index < separators; index++)
                    {
                        // Each separator sits one more step to the left of the container's local
                        // origin: -100, -200, -300 in the example above.
                        offset -= offsetX;
                        var separator = Object.Instantiate(_separatorPrefab, _separatorContainer);
                        separator.GetComponent<RectTransform>().localPosition = new Vector3(offset, 0);
                    }

                    break;
                }
            }
        }

        private void UpdateTransparency(float alpha)
        {
            _canvasGroup.alpha = alpha;
        }
    }
}
