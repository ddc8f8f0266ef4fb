/*
 * Derives every text and image key of a relic from one code by fixed suffixes. For a code c, the
 * title key is c_title, the inactive image is c_inactive and the sphere animation is c_sphere. The
 * relic also keeps its element and a back reference to its building.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Relics
{
    public class Relic : BaseEntity, IRelic
    {
        public Relic(string code, ElementCode element, RelicBuilding relicBuilding)
        {
            TitleTranslation = code + "_title";
            DescriptionTranslation = code + "_description";
            ActiveImage = code + "_active";
            InactiveImage = code + "_inactive";
            SphereSpriteAnimationCode = code + "_sphere";
            Element = element;
            RelicBuilding = relicBuilding;
        }

        public string TitleTranslation { get; }
        public string DescriptionTranslation { get; }
        public string ActiveImage { get; }
        public string InactiveImage { get; }
        public string SphereSpriteAnimationCode { get; }
        public ElementCode Element { get; }
        public RelicBuilding RelicBuilding { get; }
    }
}
