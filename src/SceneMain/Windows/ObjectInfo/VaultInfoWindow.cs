/*
 * Modal window that shows a quest-bearing entity's quest line as three steps: unlocking, repeated
 * quests with a counter, and the reward. Each step is styled as active, passed or unavailable.
 * Open fills the view, binds the reward button to the entity's quest line, shows the window and
 * registers a UI-pause blocker under this window's instance id. Close removes the button
 * listeners, hides the window and removes that blocker. A concluded quest line shows only the
 * entity's description, and the reward button opens the card selection or enchant window depending
 * on the type of the first reward.
 */
using Enums;
using System;
using System.Linq;
using System.Text;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;
using SceneMain.Messengers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace SceneMain.Windows.ObjectInfo
{
    public class VaultInfoWindow : BaseInfoWindow
    {
        [Header("Quest")]
        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private TextMeshProUGUI _questTitle;
        [SerializeField] private Image _stepOneImage;
        [SerializeField] private TextMeshProUGUI _stepOneDescription;
        [SerializeField] private Image _stepTwoImage;
        [SerializeField] private TextMeshProUGUI _stepTwoDescription;
        [SerializeField] private Image _stepThreeImage;
        [SerializeField] private TextMeshProUGUI _stepThreeDescription;
        [SerializeField] private Button _rewardButton;
        [SerializeField] private TextMeshProUGUI _rewardButtonText;
        
        public static VaultInfoWindow Instance { get; private set; }

        /// <summary>
        /// Registers the static instance, then hides the window so it starts closed until Open is
        /// called.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            
            gameObject.SetActive(false);
        }

        public void Open(IEntityWithQuests entityWithQuests)
        {
            UpdateView(entityWithQuests);
            
            // Each Open adds one listener capturing this entity's quest line, and Close removes
            // all of them, so Open and Close calls should alternate.
            _rewardButton.onClick.AddListener(() => GetReward(entityWithQuests.QuestLine));
            
            gameObject.SetActive(true);
            
            // Keyed by this window's instance id, so Close can remove exactly this blocker.
            GlobalBlockerObserver.Instance?.AddBlocker(GetInstanceID(), GameTimeState.UiPause, false, true);
        }

        public void Close()
        {
            // While the window is being disposed, Close returns early and leaves the listeners,
            // visibility and blocker untouched.
            if (IsDisposing)
            {
                return;
            }
            
            _rewardButton.onClick.RemoveAllListeners();

            gameObject.SetActive(false);
            
            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
        }

        private void GetReward(IQuestLine questLine)
        {
            // Clears the current selection before any reward window opens.
            GlobalSelectObserver.ClearSelection();
            
            // Only the first reward decides which window opens. First throws if the quest line has
            // no rewards; the button is shown only when at least one reward exists.
            var reward = questLine.GetRewards().First();
            switch (reward.RewardTypeCode)
            {
                // The six card, element and ability reward types all share the card selection
                // window.
                case RewardTypeCode.Cards:
                case RewardTypeCode.RandomCard:
                case RewardTypeCode.FiveCards:
                case RewardTypeCode.Element:
                case RewardTypeCode.BravatorAbilty:
                case RewardTypeCode.Card:
                {
                    CardSelectWindow.Instance.Show(reward, true, true);
                    break;
                }
                case RewardTypeCode.Enchant:
                {
                    EnchantWindow.Instance.Show(reward);
                    break;
                }
                // Any other reward type throws an ArgumentException that names the unsupported
                // code.
                default:
                {
                    throw new ArgumentException($"ObjectInfoWindow: OnClick_Reward: reward.RewardTypeCode = {reward.RewardTypeCode} not supported!");
                }
            }
        }

        private void UpdateView(IEntityWithQuests entityWithQuests)
        {
            // Entities without an element are displayed as Neutral.
            var element = entityWithQuests is IEntityWithElement entityWithElement 
                ? entityWithElement.Element 
                : Element.Neutral;

            UpdateElementView(ElementInfoHelper.GetElementInfo(element));

            _title.text = entityWithQuests.Title;
            // A concluded quest line hides the quest title, all three step rows and the reward
            // button. It shows only the translated description, then returns without filling in
            // quest info.
            if (entityWithQuests.QuestLine.State == QuestKeeperState.Concluded)
            {
                _description.text = LocalizationDataManager.Translate(entityWithQuests.DescriptionTranslation);
                _description.gameObject.SetActive(true);
                
                _stepOneDescription.transform.parent.gameObject.SetActive(false);
                _stepTwoDescription.transform.parent.gameObject.SetActive(false);
                _stepThreeDescription.transform.parent.gameObject.SetActive(false);
                _questTitle.gameObject.SetActive(false);

                _rewardButton.gameObject.SetActive(false);
                
                return;
            }

            // Re-shows the rows a previous concluded view may have hidden, since the same window
            // instance is reused for every entity.
            _stepOneDescription.transform.parent.gameObject.SetActive(true);
            _stepTwoDescription.transform.parent.gameObject.SetActive(true);
            _stepThreeDescription.transform.parent.gameObject.SetActive(true);
            _questTitle.gameObject.SetActive(true);
            
            UpdateQuestInfo(entityWithQuests);
        }

        private void UpdateQuestInfo(IEntityWithQuests entityWithQuests)
        {
            var currentVault = entityWithQuests.QuestLine;
            
            // The translated format string takes the quest line's translated title as its single
            // argument.
            var formatTitle = LocalizationDataManager.Translate("QuestTitleFormatString");
            _questTitle.text = string.Format(formatTitle, 
                LocalizationDataManager.Translate(currentVault.TitleTranslation));
            
            // When the quest line has a perk, its description appears under the title; otherwise
            // the description text is hidden.
            var hasPerk = currentVault.Perk != null;
            if (hasPerk)
            {
                _description.text = PerkViewHelper.GetPerkFormattedDescription(currentVault.Perk);
            }
            _description.gameObject.SetActive(hasPerk);
            
            // Steps one and two: when all quests are finished, all three are struck through. While
            // the quest is available or its tasks are running, step one is active and step two
            // unavailable. In any other state, step one is passed, and step two is active until
            // all quests are completed, then passed.
            if (currentVault.AllQuestsFinished)
            {
                SetStepPassed(_stepOneImage, _stepOneDescription);
                SetStepPassed(_stepTwoImage, _stepTwoDescription);
                SetStepPassed(_stepThreeImage, _stepThreeDescription);
            }
            else if (currentVault.State == QuestKeeperState.QuestAvailable || currentVault.State == QuestKeeperState.QuestTasks)
            {
                SetStepActive(_stepOneImage, _stepOneDescription);
                SetStepUnavailable(_stepTwoImage, _stepTwoDescription);
            }
            else
            {
                SetStepPassed(_stepOneImage, _stepOneDescription);
                if (!currentVault.AllQuestsCompleted)
                {
                    SetStepActive(_stepTwoImage, _stepTwoDescription);
                }
                else
                {
                    SetStepPassed(_stepTwoImage, _stepTwoDescription);
                }
            }

            _stepOneDescription.text = LocalizationDataManager.Translate(currentVault.UnlockDescriptionTranslation);
            _stepTwoDescription.text = GetStepTwoText(currentVault);

            const string rewardCounter = "RewardCounter";
            var rewardCounterString = LocalizationDataManager.Translate(rewardCounter);
            // GetRewards is called again further down, so the count and the first reward both come
            // from separate calls.
            var rewardsLength = currentVault.GetRewards().Length;

            var hasReward = rewardsLength > 0;
            
            var infoBuilder = new StringBuilder();
            // With perks, step three shows the global header formatted with 3 and 3. Under it
            // comes the next area-effect perk, or the quest line's own perk once everything is
            // finished. Without perks, it shows the entity's description and, when rewards exist,
            // a counter line such as the translated label followed by ": 2".
            if (currentVault.HasPerks)
            {
                infoBuilder.AppendLine(string.Format(LocalizationDataManager.Translate("NewGlobal"), 3, 3));

                var areaEffectPerk = currentVault.GetNextAreaEffectPerk();
                if (areaEffectPerk != null)
                {
                    infoBuilder.AppendLine(PerkViewHelper.GetPerkFormattedDescription(areaEffectPerk));
                }
                else if (currentVault.AllQuestsFinished && currentVault.Perk != null)
                {
                    infoBuilder.AppendLine(PerkViewHelper.GetPerkFormattedDescription(currentVault.Perk));
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(entityWithQuests.DescriptionTranslation))
                {
                    infoBuilder.AppendLine(LocalizationDataManager.Translate(entityWithQuests.DescriptionTranslation));
                }
                
                if (hasReward)
                {
                    infoBuilder.AppendLine($"{rewardCounterString}: {rewardsLength}");
                }
            }
            _stepThreeDescription.text = infoBuilder.ToString();
            
            if (hasReward)
            {
                // The button label is the title translation of the first reward's type, looked up
                // in the game data's RewardTypes table.
                var reward = currentVault.GetRewards()[0];
                var titleTranslation = Bravator.Core.GameData.GameDataManager.Instance.RewardTypes[reward.RewardTypeCode].TitleTranslation;
                _rewardButtonText.text = LocalizationDataManager.Translate(titleTranslation);
            }
            _rewardButton.gameObject.SetActive(hasReward);
            
            // Finished lines keep the passed style set above for step three. Otherwise step three
            // is active only when there is a reward to claim.
            if (!currentVault.AllQuestsFinished)
            {
                if (hasReward)
                {
                    SetStepActive(_stepThreeImage, _stepThreeDescription);
                }
                else
                {
                    SetStepUnavailable(_stepThreeImage, _stepThreeDescription);
                }
            }
        }

        private void SetStepActive(Image image, TextMeshProUGUI description)
        {
            // Active style: normal font, with yellow text and a yellow icon.
            description.fontStyle = FontStyles.Normal;
            description.color = UiConstants.Colours.YellowFont;
            image.color = UiConstants.Colours.YellowFont;
        }

        private void SetStepPassed(Image image, TextMeshProUGUI description)
        {
            // Passed style: struck-through gray text and a gray icon. The unavailable style
            // differs only by using a normal font.
            description.fontStyle = FontStyles.Strikethrough;
            description.color = UiConstants.Colours.GrayFont;
            image.color = UiConstants.Colours.GrayFont;
        }
        
        private void SetStepUnavailable(Image image, TextMeshProUGUI description)
        {
            description.fontStyle = FontStyles.Normal;
            description.color = UiConstants.Colours.GrayFont;
            image.color = UiConstants.Colours.GrayFont;
        }

        private string GetStepTwoText(IQuestLine currentVault)
        {
            // Before all quests are completed, the target is the required count, falling back to
            // the first difficulty step; afterwards both target and current show the last step.
            // Example: steps [5, 10, 15] with required and current both null give 5 and 0, and
            // after completion both give 15.
            var minSpawns 
                = !currentVault.AllQuestsCompleted 
                    ? currentVault.QuestRequiredCount ?? currentVault.DifficultySteps[0] 
                    : currentVault.DifficultySteps.Last();
            
            var minSpawnsCount = minSpawns;

            var realSpawnsCount 
                =  !currentVault.AllQuestsCompleted 
                    ? currentVault.QuestCurrentCount ?? 0 
                    : currentVault.DifficultySteps.Last();
            
            var questCounterString = LocalizationDataManager.Translate("QuestCounter");

            var stepsCmax = currentVault.DifficultySteps.Length;
            // Wraps the completed count in a green rich-text tag. With 2 of 3 steps done, the
            // counter format receives "<color=#00ff00>2</color>" and 3.
            var stepsCnow = string.Format("<color=#00ff00>{0}</color>", currentVault.QuestsCompleted);
            var questCounterFormatted = string.Format(questCounterString, stepsCnow, stepsCmax) + "";
            // The description translation serves as a format string taking the target and the
            // green-tagged current count, followed by a space and the quest counter.
            return string.Format(LocalizationDataManager.Translate(currentVault.DescriptionTranslation), 
                minSpawnsCount, string.Format("<color=#00ff00>{0}</color>", realSpawnsCount)) + " " + questCounterFormatted;
        }
    }
}
