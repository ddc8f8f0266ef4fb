namespace Bravator.Core.Domain.Interfaces
{
    public interface ITileEntityWithObstacle
    {
    }
}
