/*
 * Entity that offers a quest line, with a title, a description translation and an icon.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntityWithQuests
    {
        string Title { get; }
        string DescriptionTranslation { get; }
        string Icon { get; }
        IQuestLine QuestLine { get; }
    }
}
