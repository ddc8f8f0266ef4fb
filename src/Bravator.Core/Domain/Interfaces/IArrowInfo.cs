/*
 * Projectile settings: bullet code, area-of-effect flag, speed and accuracy.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IArrowInfo
    {
        string BulletCode { get; }
        bool IsAoe { get; }
        float ArrowSpeed { get; }
        float ArrowAccuracy { get; }
    }
}
