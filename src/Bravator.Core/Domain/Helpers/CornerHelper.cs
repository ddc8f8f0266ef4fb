namespace Bravator.Core.Domain.Helpers
{
    public static class CornerHelper
    {
    }
}
