namespace Bravator.Core.Domain.Enums
{
    public enum BuildingState
    {
        Unknown,
        Normal,
        Alive,
        Active,
        Build,
        Draft,
        Demo,
        InConstruction,
        Destroyed,
        Restoring,
        Default,
        COMPLETED,
        DESTROYED
    }
}
