/*
 * Flat bag of UI tuning values: float timings, sizes, speeds and offsets, a few integer counts,
 * one bool default, icon and image names, tips and Color32DataModel colors. Nothing here has an
 * initializer or validation, so a value absent from the data reads as 0, false or null. A null
 * color must not be passed through the implicit Color conversions, which read its bytes directly.
 * The class holds no logic.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class UiSettings
    {
        /// <summary>
        /// Nothing checks the sign or range of these floats, so zero or negative values reach their
        /// consumers unchanged.
        /// </summary>
        public float BravatorScreenCardContainerPreviewTimeSec { get; set; }
        public float CameraFlyAnimationSpeed { get; set; }
        public float CameraZoomAnimationTime { get; set; }
        public float CardEffectEndScaleValue { get; set; }
        public float CardEffectFlyTimeToDisCardDeckSec { get; set; }
        public float CardEffectSpawnCardDelaySec { get; set; }
        public float CardSelectSize { get; set; }
        public float CardSelectedHorizontalShift { get; set; }
        public float CardSelectedVerticalShift { get; set; }
        public float CardStandardSize { get; set; }
        public float CardSwitchZoneY { get; set; }
        public float CrownShopWindowSelectCardSize { get; set; }
        public float CrownShopWindowStandartCardSize { get; set; }
        public float CustomScaleLogCardPreview { get; set; }
        public float CustomSelectScalePreviewCard { get; set; }
        public float CustomStartScalePreviewCard { get; set; }
        public float EndMissionAnimationTimeSec { get; set; }
        public float HandCardLerpSpeed { get; set; }
        public float HandCardOffsetX { get; set; }
        public float HandCardOffsetY { get; set; }
        public float HandCardOffsetZRotate { get; set; }
        public float HandCardSelectSize { get; set; }
        public float HandCardStandardSize { get; set; }
        public float InGameLogSecondsToFadeIn { get; set; }
        public float InGameLogSecondsToFadeOut { get; set; }
        public float InGameLogSecondsToShow { get; set; }
        public float MiniMapFullFillRadius { get; set; }
        public float MiniMapStartTileScale { get; set; }
        public float OffsetYPosPreviewCard { get; set; }
        public float PlayerScreenCardContainerPreviewTimeSec { get; set; }
        public float ReshuffleDeckCardFlyTime { get; set; }
        public float ReshuffleDeckCardOffset { get; set; }
        public float ScreenCardContainerFlyTimeToTarget { get; set; }
        public float ScreenCardContainerScale { get; set; }
        public float ScreenCardContainerOffsetX { get; set; }
        public float ScreenCardContainerOffsetY { get; set; }
        public float ScreenCardContainerOffsetZRotate { get; set; }
        public float ScreenCardContainerSkipDelay { get; set; }
        public float ScreenCardContainerSpeed { get; set; }
        public float SecondsToHidePreviewCard { get; set; }
        public float SpeechAnimationTime { get; set; }
        public float SpeechScaleAnimationTime { get; set; }
        public float StoryPageEntryCardScaleLerpSpeed { get; set; }
        public float StoryPageEntryCardSelectSize { get; set; }
        public float StoryPageEntryCardStandardSize { get; set; }
        public float TooltipMouseModeCursorOffset { get; set; }
        public float TooltipsVictimDelaySec { get; set; }
        /// <summary>
        /// The only value with a Sec suffix that is stored as an int, so unlike the float timings
        /// around it, it cannot hold fractional seconds.
        /// </summary>
        public int WaveScreenIndicatorTimeShiftSec { get; set; }
        public float WaveScreenIndicatorTimerTextEndSize { get; set; }
        public float WaveScreenIndicatorTimerTextStartSize { get; set; }
        public float WaveViewerIndicatorStartingMovementSec { get; set; }
        public float WindowCardScaleLerpSpeed { get; set; }
        public float WindowSelectCardSize { get; set; }
        public float WindowStandartCardSize { get; set; }
        public float WindowViewerCardLerpSpeed { get; set; }
        public float WindowViewerSelectCardExtraWidth { get; set; }
        public float WindowViewerStandardCardOverlap { get; set; }
        /// <summary>
        /// These are integers rather than floats, so the data can give only whole numbers for them.
        /// </summary>
        public int MaxInGameLogsAmount { get; set; }
        public int MiniMapAdditionalRadiusOffset { get; set; }
        public int ReshuffleDeckCardCount { get; set; }
        /// <summary>
        /// Default state of the tile-border hint, which is false when the data omits it.
        /// </summary>
        public bool DefaultEnableCardTileBordersHint { get; set; }
        /// <summary>
        /// Icon and image names kept as plain strings; nothing here resolves or checks them.
        /// </summary>
        public string AttackSpeedIcon { get; set; }
        public string DamageIcon { get; set; }
        public string DefenceIcon { get; set; }
        public string DefencePenetrationIcon { get; set; }
        public string HealthIcon { get; set; }
        public string RangeIcon { get; set; }
        public string RedCorruptionIcon { get; set; }
        public string RuneSlotsIcon { get; set; }
        public string InfoHiddenModImage { get; set; }
        public string LoseCampaignCardImagePath { get; set; }
        public string EncyclopediaEmptyLoreTextPaste { get; set; }
        /// <summary>
        /// Null rather than an empty array when absent, since there is no initializer.
        /// </summary>
        public string[] Tips { get; set; }
        /// <summary>
        /// Holds an array of sprite names per biome; a biome that is not listed has no key, and the
        /// Dictionary indexer throws for a missing key.
        /// </summary>
        public Dictionary<BiomeCode, string[]> CirclePlatformSprites { get; set; }
        /// <summary>
        /// A list keeps its order, so the data decides the order of the elements it names.
        /// </summary>
        public List<ElementCode> EncyclopediaElementsTableOrder { get; set; }
        /// <summary>
        /// Colors are given as RGBA bytes with alpha 255 when omitted, and each converts implicitly
        /// to Unity Color32 or Color.
        /// </summary>
        public Color32DataModel OutlineSelectableItemColor { get; set; }
        public Color32DataModel OutlineNotSelectableItemColor { get; set; }
        public Color32DataModel InGameLogDefaultImportanceColor { get; set; }
        public Color32DataModel InGameLogMediumImportanceColor { get; set; }
        public Color32DataModel InGameLogHighImportanceColor { get; set; }
        public Color32DataModel EncyclopediaBrightGreenColor { get; set; }
        public Color32DataModel EncyclopediaMediumGreenColor { get; set; }
        public Color32DataModel EncyclopediaDarkGreenColor { get; set; }
        public Color32DataModel EncyclopediaBrightRedColor { get; set; }
        public Color32DataModel EncyclopediaMediumRedColor { get; set; }
        public Color32DataModel EncyclopediaDarkRedColor { get; set; }
    }
}
