namespace Bravator.Core.Domain
{
    public class Vault
    {
    }
}
