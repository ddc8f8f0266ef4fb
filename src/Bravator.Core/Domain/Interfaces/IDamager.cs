/*
 * Exposes a damage value as a float.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IDamager
    {
        float DamageValue { get; }
    }
}
