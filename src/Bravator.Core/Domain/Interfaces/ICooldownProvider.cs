/*
 * Cooldown with its total length and the time left, in seconds.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface ICooldownProvider
    {
        float CooldownSec { get; }
        float TimeLeft { get; }
    }
}
