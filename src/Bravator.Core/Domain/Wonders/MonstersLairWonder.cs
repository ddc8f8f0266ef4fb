namespace Bravator.Core.Domain.Wonders
{
    public class MonstersLairWonder
    {
    }
}
