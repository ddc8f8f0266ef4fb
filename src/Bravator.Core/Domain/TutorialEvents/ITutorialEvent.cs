/*
 * An event that exposes the tutorial event model it carries.
 */
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.TutorialEvents
{
    public interface ITutorialEvent
    {
        TutorialEventModel TutorialEventModel { get; }
    }
}
