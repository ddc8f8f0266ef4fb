namespace Bravator.Core.Domain.Camps
{
    public class Camp
    {
    }
}
