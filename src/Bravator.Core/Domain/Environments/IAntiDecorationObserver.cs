/*
 * A read-only view used to ask whether a cell may receive decoration.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Environments
{
    public interface IAntiDecorationObserver
    {
        bool CanBeDecorated(Cell cell);
    }
}
