namespace Bravator.Core.Domain.Camps
{
    public interface ICamp
    {
    }
}
