/*
 * Names the states a quest keeper can take, from locked or available through quest progress to
 * done, closed or rejected.
 */
namespace Bravator.Core.Domain.Enums
{
    public enum QuestKeeperState
    {
        None,
        Initial,
        Locked,
        Available,
        QuestAvailable,
        QuestTasks,
        Progress,
        Requested,
        WaitOrder,
        InDanger,
        Helped,
        Cured,
        Done,
        Concluded,
        Closed,
        Rejected,
        Ignore,
        Ignored
    }
}
