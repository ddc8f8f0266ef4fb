/*
 * Entity that exposes a rotation angle.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IRotatingEntity
    {
        float Angle { get; }
    }
}
