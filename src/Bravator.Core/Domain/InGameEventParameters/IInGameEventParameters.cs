/*
 * Empty marker interface shared by the in-game event payload classes.
 */
namespace Bravator.Core.Domain.InGameEventParameters
{
    public interface IInGameEventParameters
    {
    }
}
