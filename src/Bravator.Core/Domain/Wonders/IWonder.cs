namespace Bravator.Core.Domain.Wonders
{
    public interface IWonder
    {
    }
}
