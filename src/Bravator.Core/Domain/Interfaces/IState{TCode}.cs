/*
 * A state that exposes a code, covariant in TCode for reference types.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IState<out TCode> : IState
    {
        TCode Code { get; }
    }
}
