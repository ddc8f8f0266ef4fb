namespace Bravator.Core.Domain.Relics
{
    public interface IRelic
    {
    }
}
