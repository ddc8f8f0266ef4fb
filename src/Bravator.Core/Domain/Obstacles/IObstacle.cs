namespace Bravator.Core.Domain.Obstacles
{
    public interface IObstacle
    {
    }
}
