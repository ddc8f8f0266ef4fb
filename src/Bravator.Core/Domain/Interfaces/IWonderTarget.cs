/*
 * Empty marker interface; it declares no members of its own.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IWonderTarget
    {
    }
}
