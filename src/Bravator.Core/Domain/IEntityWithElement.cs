namespace Bravator.Core.Domain
{
    public interface IEntityWithElement
    {
    }
}
