namespace Bravator.Core.Domain.Camps
{
    public interface IWarriorCamp
    {
    }
}
