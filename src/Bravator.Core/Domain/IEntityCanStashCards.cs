namespace Bravator.Core.Domain
{
    public interface IEntityCanStashCards
    {
    }
}
