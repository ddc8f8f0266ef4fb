namespace Bravator.Core.Domain.Environments
{
    public static class MissionScope
    {
    }
}
