/*
 * A quest chain owned by one entity: texts, icon, difficulty steps, progress counters, completion
 * flags, perk and keeper state, with events for count and state changes.
 */
using System;
using Bravator.Core.Domain.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IQuestLine
    {
        IEntityWithQuests EntityWithQuests { get; }
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }
        string UnlockDescriptionTranslation { get; }
        string QuestIconName { get; }
        int[] DifficultySteps { get; }
        /// <summary>
        /// The current and required counts are nullable, so progress may be absent.
        /// </summary>
        int? QuestCurrentCount { get; }
        int? QuestRequiredCount { get; }
        int QuestsCompleted { get; }
        bool AllQuestsCompleted { get; }
        bool AllQuestsFinished { get; }
        bool HasPerks { get; }
        Perk Perk { get; }
        QuestKeeperState State { get; }
        event EventHandler OnQuestCurrentCountUpdated;
        event Action<QuestKeeperState> OnQuestKeeperStateChanged;
        /// <summary>
        /// These hand out the next area-effect perk and the rewards of the quest line.
        /// </summary>
        Perk GetNextAreaEffectPerk();
        IReward[] GetRewards();
    }
}
