/*
 * Tracks a quest line made of consecutive difficulty steps. AddProgress feeds a running count that
 * spills over from step to step and advances QuestsCompleted. After the last step it clears the
 * count, sets the state to Done and raises the completion event, and from then on the count
 * properties read null. State is stored privately, but the getter reports Concluded once a Done
 * line has no untaken rewards, so the reward list also decides the reported state.
 */
using System;
using System.Linq;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain
{
    public class QuestLine : IQuestLine
    {
        /// <summary>
        /// This is never null, because the constructor and SetRewards both replace null with an
        /// empty array.
        /// </summary>
        private IReward[] _rewards;
        private QuestKeeperState _state = QuestKeeperState.Available;
        /// <summary>
        /// Holds progress toward the current step only, and a surplus beyond a finished step is
        /// carried into the next step.
        /// </summary>
        private int _questCurrentCount;

        public QuestLine(IEntityWithQuests entityWithQuests, string titleTranslation, string descriptionTranslation, string unlockDescriptionTranslation,
            string questIconName, int[] difficultySteps, Perk perk, IReward[] rewards)
        {
            EntityWithQuests = entityWithQuests;
            TitleTranslation = titleTranslation;
            DescriptionTranslation = descriptionTranslation;
            UnlockDescriptionTranslation = unlockDescriptionTranslation;
            QuestIconName = questIconName;
            // With null or empty steps the line counts as completed from the start, because 0 >=
            // 0.
            DifficultySteps = difficultySteps ?? new int[0];
            Perk = perk;
            _rewards = rewards ?? new IReward[0];
        }

        public event EventHandler OnQuestCurrentCountUpdated;
        public event Action<QuestKeeperState> OnQuestKeeperStateChanged;
        public event Action OnAllQuestsCompleted;

        public IEntityWithQuests EntityWithQuests { get; }
        public string TitleTranslation { get; }
        public string DescriptionTranslation { get; }
        public string UnlockDescriptionTranslation { get; }
        public string QuestIconName { get; }
        public int[] DifficultySteps { get; }
        public int? QuestCurrentCount => AllQuestsCompleted ? (int?)null : _questCurrentCount;
        /// <summary>
        /// Indexes the current step, which is in range whenever the line isn't completed.
        /// </summary>
        public int? QuestRequiredCount => AllQuestsCompleted ? (int?)null : DifficultySteps[QuestsCompleted];
        public int QuestsCompleted { get; private set; }
        public bool AllQuestsCompleted => QuestsCompleted >= DifficultySteps.Length;
        public bool AllQuestsFinished => AllQuestsCompleted && (State == QuestKeeperState.Done || State == QuestKeeperState.Concluded);
        public bool HasPerks => Perk != null;
        public Perk Perk { get; }

        // Done, its rewards all taken (or skipped): concluded.
        public QuestKeeperState State
        {
            // A Done line with an empty reward list stays Done and never reports Concluded.
            get => _state == QuestKeeperState.Done && _rewards.Length > 0 && GetRewards().Length == 0 ? QuestKeeperState.Concluded : _state;
            private set
            {
                // The event fires only on a real change, and because Concluded is only derived in
                // the getter, it never raises the event.
                if (_state == value)
                {
                    return;
                }
                _state = value;
                OnQuestKeeperStateChanged?.Invoke(value);
            }
        }

        public Perk GetNextAreaEffectPerk()
        {
            // Returns null once every step is completed.
            return AllQuestsCompleted ? null : Perk;
        }

        // The rewards not yet taken.
        public IReward[] GetRewards()
        {
            // Only Reward instances are checked for IsReceived, and any other IReward always
            // counts as untaken.
            return _rewards.Where(x => !(x is Reward reward && reward.IsReceived)).ToArray();
        }

        public void SetRewards(IReward[] rewards)
        {
            _rewards = rewards ?? new IReward[0];
        }

        public void AddProgress(int count)
        {
            // Zero or negative counts, a completed line and an Ignored line all leave the state
            // untouched.
            if (AllQuestsCompleted || count <= 0 || State == QuestKeeperState.Ignored)
            {
                return;
            }
            _questCurrentCount += count;
            State = QuestKeeperState.Progress;
            // Example with steps [3, 5] and a count of 0: AddProgress(9) gives 9 >= 3, leaving 6
            // with 1 step done, then 6 >= 5, leaving 1 with 2 steps done, and the loop stops.
            while (!AllQuestsCompleted && _questCurrentCount >= DifficultySteps[QuestsCompleted])
            {
                _questCurrentCount -= DifficultySteps[QuestsCompleted];
                QuestsCompleted++;
            }
            // Fires after the loop, so listeners see the final count and step.
            OnQuestCurrentCountUpdated?.Invoke(this, EventArgs.Empty);
            if (AllQuestsCompleted)
            {
                // Any surplus left after the last step is discarded.
                _questCurrentCount = 0;
                State = QuestKeeperState.Done;
                OnAllQuestsCompleted?.Invoke();
            }
        }
    }
}
