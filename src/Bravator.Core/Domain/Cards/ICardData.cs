/*
 * Read-only card definition data, exposed by CardModel and reached from campaign cards as
 * CardData. It covers identity and classification, translation keys and images, upgrade and linked
 * codes, prices and use counts, behaviour flags, and what the card spawns.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Cards
{
    public interface ICardData
    {
        string Code { get; }
        CardType CardType { get; }
        string FractionCode { get; }
        CardRareType CardRareType { get; }
        int Tier { get; }
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }
        string MissionDescriptionTranslation { get; }
        string Description { get; }
        string Image { get; }
        string[] HoverImages { get; }
        string CardFormPresetCode { get; }
        string UniversalCardTag { get; }
        /// <summary>
        /// CampaignCard.TryUpgrade follows this code to the next card; an empty value means no
        /// upgrade.
        /// </summary>
        string UpgradeNextCardCode { get; }
        string ArtifactCode { get; }
        string BorealUnitCode { get; }
        string RuneCode { get; }
        string[] Spells { get; }
        string[] Tooltips { get; }
        /// <summary>
        /// CampaignCard reads Price only when HasXPrice is false, and treats UseCount above zero as
        /// a limit and anything else as unlimited.
        /// </summary>
        int Price { get; }
        int CorruptionPrice { get; }
        int UseCount { get; }
        bool HasXPrice { get; }
        bool Unplayable { get; }
        bool IsBravatorCard { get; }
        bool IsCurse { get; }
        bool IsHoliday { get; }
        bool IsContract { get; }
        bool IsBorealShop { get; }
        bool HasNomadLand { get; }
        bool HasHolidayPower { get; }
        bool HasZoneInteraction { get; }
        /// <summary>
        /// CampaignCard exposes this flag as IsEthereal.
        /// </summary>
        bool ExhaustOnRedraw { get; }
        /// <summary>
        /// When true, CampaignCard keeps a remaining use count across the campaign instead of
        /// reporting UseCount.
        /// </summary>
        bool RememberUseCountDuringCampaign { get; }
        bool FreeMove { get; }
        bool IsDeathGrow { get; }
        bool IsFavourite { get; }
        bool IsGoldMultiplier { get; }
        bool IsGoldScale { get; }
        bool IsLoop { get; }
        bool IsStatic { get; }
        ElementCode[] AdaptationElementCodes { get; }
        AttributeEnum[] DescriptionAttributes { get; }
        List<EntityType> CardSpawnTargets { get; }
        CardSpawnObject CardSpawnObject { get; }
        string SpawnObjectCode { get; }
        int SpawnObjectCount { get; }
        TileModel TileModel { get; }
        int TileViewRotationIndex { get; }
        IBuildingModel<string> SpawnObjectBuildingModel { get; }
        CampModel SpawnObjectCampData { get; }
        BaseUnitModel SpawnObjectUnitModel { get; }
    }
}
