/*
 * YAML-serialized card definition holding identity, display keys, prices and many behavior flags,
 * plus computed properties that resolve related records through the GameDataManager.Instance
 * singleton. The computed properties carry YamlIgnore, so YamlDotNet neither reads nor writes
 * them. They look the data up again on every access and return null when the singleton is absent,
 * when the relevant code is empty or when no entry matches. SpawnObjectCode drives three of them,
 * while TileModel uses the card's own Code.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using YamlDotNet.Serialization;

namespace Bravator.Core.GameData.Models
{
    public class CardModel : ICardData
    {
        public string Code { get; set; }
        public CardType CardType { get; set; }
        public string FractionCode { get; set; }
        public CardRareType CardRareType { get; set; }
        public int Tier { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string LoreTranslation { get; set; }
        public string Image { get; set; }
        public string CardFormPresetCode { get; set; }
        public bool IsBravatorCard { get; set; }
        public List<string> UpgradeList { get; set; }
        public string UpgradeNextCardCode { get; set; }
        public string[] Spells { get; set; }
        public CardSpawnObject CardSpawnObject { get; set; }
        public string SpawnObjectCode { get; set; }
        public string RuneCode { get; set; }
        public string ArtifactCode { get; set; }
        public string BorealUnitCode { get; set; }

        public string MissionDescriptionTranslation { get; set; }
        public string Description { get; set; }
        public string[] HoverImages { get; set; }
        public string UniversalCardTag { get; set; }
        public string[] Tooltips { get; set; }
        public int Price { get; set; }
        public int CorruptionPrice { get; set; }
        public int UseCount { get; set; }
        public bool HasXPrice { get; set; }
        public bool Unplayable { get; set; }
        public bool IsCurse { get; set; }
        public bool IsHoliday { get; set; }
        public bool IsContract { get; set; }
        public bool IsBorealShop { get; set; }
        public bool HasNomadLand { get; set; }
        public bool HasHolidayPower { get; set; }
        public bool HasZoneInteraction { get; set; }
        public bool ExhaustOnRedraw { get; set; }
        public bool RememberUseCountDuringCampaign { get; set; }
        public bool FreeMove { get; set; }
        public bool IsDeathGrow { get; set; }
        public bool IsFavourite { get; set; }
        public bool IsGoldMultiplier { get; set; }
        public bool IsGoldScale { get; set; }
        public bool IsLoop { get; set; }
        public bool IsStatic { get; set; }
        public ElementCode[] AdaptationElementCodes { get; set; }
        public AttributeEnum[] DescriptionAttributes { get; set; }
        /// <summary>
        /// Defaults to an empty list, so a card whose data leaves out this key still has a non-null
        /// target list.
        /// </summary>
        public List<EntityType> CardSpawnTargets { get; set; } = new List<EntityType>();
        /// <summary>
        /// Defaults to 1 when the data leaves it out, so omitting the key means a count of one
        /// rather than zero.
        /// </summary>
        public int SpawnObjectCount { get; set; } = 1;
        public int TileViewRotationIndex { get; set; }

        /// <summary>
        /// Only Tile cards resolve a tile, and they look it up by the card's own Code, so a tile
        /// card and its tile entry must share a code; any other card type gives null.
        /// </summary>
        [YamlIgnore]
        public TileModel TileModel =>
            CardType == CardType.Tile && GameDataManager.Instance != null && GameDataManager.Instance.Tiles.TryGetItem(Code, out var tile) ? tile : null;

        /// <summary>
        /// Checks Buildings before Towers, so if both hold the same code the Buildings entry wins;
        /// TowerModel derives from BuildingModel, which lets both be returned as
        /// IBuildingModel&lt;string&gt;.
        /// </summary>
        [YamlIgnore]
        public IBuildingModel<string> SpawnObjectBuildingModel
        {
            get
            {
                var data = GameDataManager.Instance;
                if (data == null || string.IsNullOrEmpty(SpawnObjectCode))
                {
                    return null;
                }
                if (data.Buildings.TryGetItem(SpawnObjectCode, out var building))
                {
                    return building;
                }
                return data.Towers.TryGetItem(SpawnObjectCode, out var tower) ? tower : null;
            }
        }

        /// <summary>
        /// Looks the code up among camps only and, unlike the unit property below, ignores
        /// CardSpawnObject.
        /// </summary>
        [YamlIgnore]
        public CampModel SpawnObjectCampData =>
            GameDataManager.Instance != null && !string.IsNullOrEmpty(SpawnObjectCode) && GameDataManager.Instance.Camps.TryGetItem(SpawnObjectCode, out var camp) ? camp : null;

        [YamlIgnore]
        public BaseUnitModel SpawnObjectUnitModel
        {
            get
            {
                var data = GameDataManager.Instance;
                if (data == null || string.IsNullOrEmpty(SpawnObjectCode))
                {
                    return null;
                }
                // A curse's units are bravators (they spawn through the bravator service), a campaign unit is a warrior.
                if (CardSpawnObject == CardSpawnObject.Units)
                {
                    return data.Orxes.TryGetItem(SpawnObjectCode, out var bravator) ? bravator : null;
                }
                // Every CardSpawnObject value other than Units falls through to this Warriors
                // lookup.
                return data.Warriors.TryGetItem(SpawnObjectCode, out var warrior) ? warrior : null;
            }
        }
    }
}
