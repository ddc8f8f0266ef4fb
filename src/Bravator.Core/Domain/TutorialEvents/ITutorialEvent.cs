namespace Bravator.Core.Domain.TutorialEvents
{
    public interface ITutorialEvent
    {
    }
}
