namespace Bravator.Core.Domain.Obstacles
{
    public static class ObstacleCellCalculator
    {
    }
}
