/*
 * Empty marker interface; it is the non-generic base of IState<TCode>.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IState
    {
    }
}
