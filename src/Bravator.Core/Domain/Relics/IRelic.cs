/*
 * Describes a relic as an entity with translation and image keys, a sphere animation code, an
 * element and its building.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Relics
{
    public interface IRelic : Interfaces.IEntity
    {
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }
        string ActiveImage { get; }
        string InactiveImage { get; }
        string SphereSpriteAnimationCode { get; }
        ElementCode Element { get; }
        RelicBuilding RelicBuilding { get; }
    }
}
