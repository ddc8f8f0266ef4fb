/*
 * Event payload that carries the affected vault, set once when constructed.
 */
namespace Bravator.Core.Domain.InGameEventParameters
{
    public class VaultInGameEventParameters : IInGameEventParameters
    {
        public Vault Vault { get; }

        public VaultInGameEventParameters(Vault vault)
        {
            Vault = vault;
        }
    }
}
