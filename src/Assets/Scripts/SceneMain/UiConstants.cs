/*
 * Holds fixed values for the main scene's UI: string codes and keys for localisation, tooltips,
 * sprites, tags and sorting layers, rich-text format templates, colours, shot offsets and Unity
 * layer indices. Most members are compile-time constants. The layer indices are resolved by
 * LayerMask.NameToLayer when each nested class is first touched. The colours, offsets, nomad
 * sprite names and hover outline channel are writable static fields shared by every reader. Two
 * helpers map enum values to sprites through Utils.AssetBundleLoader: one throws on an unknown
 * castle type, and the other returns null for an unlisted reward type.
 */
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace SceneMain
{
	public static class UiConstants
	{
		public const int MainSceneIndex = 0;

		/// <summary>
		/// The four empty-slot codes follow a "&lt;kind&gt;_empty" pattern. C# copies const values
		/// into calling code at compile time, so callers in other assemblies keep the old text
		/// until they are rebuilt.
		/// </summary>
		public const string EmptyDictateCode = "dictate_empty";
		public const string EmptyWeaponCode = "weapon_empty";
		public const string EmptyCommanderCode = "commander_empty";
		public const string EmptyRelicCode = "relic_empty";

		/// <summary>
		/// These two values carry a folder prefix before the sprite name, unlike the bare names
		/// passed to GetSprite further down.
		/// </summary>
		public const string EmptyPotionImage = "boreal_product_icons/boreal_product_potion_empty";
		public const string EmptyBorealWeaponImage = "weapon_icons/perk_empty_weapon";

		/// <summary>
		/// Used with string.Format, {0} takes a hex colour without the '#' and {1} the text. For
		/// example, "FF0000" and "Hi" give "&lt;color=#FF0000&gt;Hi&lt;/color&gt;".
		/// </summary>
		public const string ColourFormatString = "<color=#{0}>{1}</color>";
		public const string BoldFormatString = "<b>{0}</b>";

		/// <summary>
		/// With {0} = "00FF00", {1} = "3" and {2} = "Fire", this yields "&lt;color=#00FF00&gt;(3)
		/// Fire&lt;/color&gt;"; the second argument always lands inside parentheses.
		/// </summary>
		public const string OverallElementPerkFormatString = "<color=#{0}>({1}) {2}</color>";
		/// <summary>
		/// Same colour wrapper as above, but with a colon between the two text slots. For example,
		/// ("FFFFFF", "A", "B") gives "&lt;color=#FFFFFF&gt;A: B&lt;/color&gt;".
		/// </summary>
		public const string CommanderArtifactDescriptionFormatString = "<color=#{0}>{1}: {2}</color>";

		/// <summary>
		/// The opening tag is split from the closing tag so a caller can wrap several pieces of
		/// text in one colour. Start still holds a {0} slot and must be formatted, while End is
		/// literal and needs no formatting.
		/// </summary>
		public const string ColourFormatStringStart = "<color=#{0}>";
		public const string ColourFormatStringEnd = "</color>";
		public const string NotifyMessageCampaignWin = "NotifyCampaignWin";
		public const string NotifyMessageCampaignEnd = "NotifyCampaignEnd";

		public const int CardDescriptionPropertiesPerLine = 3;
		public const string AscensionStatusImage = "ascension_icon";
		public const string AscensionStatusCode = "AscensionStatus";

		/// <summary>
		/// This alpha is on the 0–1 float scale, unlike the byte values in Colours. 0.6 corresponds
		/// to 153 of 255.
		/// </summary>
		public const float InvisibleSpriteColorAlpha = 0.6f;
		public const string BravatorCommanderDefaultIcon = "bravator_commanders_icons/bravator_commander_default";
		public const string WaitingToResurrectAnimationCode = "WaitingToResurrect";

		public const float TooltipCardPrefabGapOffsetX = 60f;
	
		/// <summary>
		/// Returns a translation key, not translated text: true gives "YesTranslationKey" and false
		/// gives "NoTranslationKey".
		/// </summary>
		public static string GetBoolTranslationKey(bool value) => value ? "YesTranslationKey" : "NoTranslationKey";

        /// <summary>
        /// The field is static but not readonly, so any caller can replace the array or its
        /// entries. As written it has three entries, so valid indices are 0 to 2.
        /// </summary>
        public static string[] NomadSpriteNames = new[]
        {
            "slav_soil1",
			"slav_soil2",
			"slav_soil3"
        };

		/// <summary>
		/// Only Road, Wall and Lonely are mapped. Any other value, including an int cast to an
		/// undefined enum member, throws TypeLoadException with the value in its message rather
		/// than returning null.
		/// </summary>
		public static Sprite GetCastleTypeSprite(StartCastleType type)
		{
			switch (type)
			{
				case StartCastleType.Road:
					return Utils.AssetBundleLoader.GetSprite("castle_fullroad");
				case StartCastleType.Wall:
					return Utils.AssetBundleLoader.GetSprite("castle_wall");
				case StartCastleType.Lonely:
					return Utils.AssetBundleLoader.GetSprite("castle_lonely");

				default: throw new System.TypeLoadException($"Wrong StartCastleType {type}");
			}
		}
		
		public static class Encyclopedia
		{
			/// <summary>
			/// These are the width and height of an entry cell, 200 by 240, as plain ints.
			/// </summary>
			public const int StoryPageEntryCellWidth = 200;
			public const int StoryPageEntryCellHeight = 240;
		}
		
		/// <summary>
		/// Product and Potion fall through to the same sprite. Every other reward code leaves the
		/// switch and reaches the null return, so callers must handle a null sprite.
		/// </summary>
		public static Sprite GetShopBackImageByRewardType(RewardTypeCode code)
		{
			switch (code)
			{
				case RewardTypeCode.Enchant:
					return Utils.AssetBundleLoader.GetSprite("upgrade_shop_back");
				case RewardTypeCode.Essence:
					return Utils.AssetBundleLoader.GetSprite("enchant_shop_back");
				case RewardTypeCode.Product:
				case RewardTypeCode.Potion:
					return Utils.AssetBundleLoader.GetSprite("artifact_shop_back");
			}
			
			return null;
		}
		
		/// <summary>
		/// Each index is computed once, when Layers is first accessed. NameToLayer returns -1 for a
		/// name not defined among the project's layers, so a renamed layer shows up as -1 here.
		/// </summary>
		public static class Layers
		{
			public static readonly int Fly3D = LayerMask.NameToLayer("3D Fly");
			public static readonly int Bravator3D = LayerMask.NameToLayer("3D Bravator");
			public static readonly int Warriors3D = LayerMask.NameToLayer("3D Boreal Warriors");
			/// <summary>
			/// This field uses the same layer name as Warriors3D, so both fields hold the same
			/// index.
			/// </summary>
			public static readonly int BorealWarriors3D = LayerMask.NameToLayer("3D Boreal Warriors");
			public static readonly int Buildings3D = LayerMask.NameToLayer("3D Buidings");
			public static readonly int Fences3D = LayerMask.NameToLayer("3D Fences");
		}

		public static class OutlineLayers
		{
			/// <summary>
			/// The name fields must stay above the index fields. Static initializers run in textual
			/// order, and NameToLayer below reads these names.
			/// </summary>
			public static readonly string PrimaryLayerName = "Outlined_primary";
			public static readonly string SecondaryLayerName = "Outlined_secondary";
			public static readonly string ReservedLayerName = "Outlined_reserved";

			public static readonly int PrimaryLayer = LayerMask.NameToLayer(PrimaryLayerName);
			public static readonly int SecondaryLayer = LayerMask.NameToLayer(SecondaryLayerName);
			public static readonly int ReservedLayer = LayerMask.NameToLayer(ReservedLayerName);

			/// <summary>
			/// This array holds the two layer indices themselves, not a combined bit mask. It is
			/// built after them; moved above them, it would capture default zeros.
			/// </summary>
			public static readonly int[] SquadSelectCullingLayersMask = new int[] { PrimaryLayer, SecondaryLayer };

			/// <summary>
			/// This field is writable and static, so assigning it changes the hover channel for
			/// every reader at once.
			/// </summary>
			public static OutlineChannels HoverOutlineChannelCode = OutlineChannels.Green;
		}

		/// <summary>
		/// Each Color32 below converts to a Color whose channels are divided by 255. For example,
		/// alpha 128 becomes about 0.502 and alpha 220 about 0.863.
		/// </summary>
		public static class Colours
		{
			public static Color White = new Color32(255, 255, 255, 255);
			public static Color WhiteTransparentDraft = new Color32(255, 255, 255, 128);
			public static Color WhiteAlpha220 = new Color32(255, 255, 255, 220);
			public static Color WhiteAlpha0 = new Color32(255, 255, 255, 0);
			public static Color UnfinishedCastle = new Color32(103, 101, 101, 255);
			
			/// <summary>
			/// These three reuse Unity's built-in Color presets instead of byte values.
			/// </summary>
			public static Color ActiveCounterCellColor = Color.yellow;
			public static Color DraftCounterCellColor = Color.green;
			public static Color DisableCounterCellColor = Color.gray;

			/// <summary>
			/// The card highlight tints share alpha 125, about 0.49, so the card beneath stays
			/// visible. The matching text colours use alpha 220.
			/// </summary>
			public static Color YellowRecommendedCard = new Color32(255, 255, 0, 125);
			public static Color GreenSelectedCard = new Color32(20, 220, 0, 125);
			public static Color RedSelectedCard = new Color32(220, 0, 35, 125);
		
			public static Color GreenSelectedCardText = new Color32(20, 220, 0, 220);
			public static Color RedSelectedCardText = new Color32(220, 0, 33, 220);
			public static Color WhiteText = new Color32(250, 250, 232, 255);

			public static Color BlackOverlay = new Color32(0, 0, 0, 164);
			public static Color RedOverlay = new Color32(255, 0, 0, 77);

			/// <summary>
			/// Winter has alpha 0 as stored, so it is fully transparent. WinterDark is the same
			/// grey at alpha 128.
			/// </summary>
			public static Color Winter = new Color32(25, 25, 25, 0);
			public static Color WinterDark = new Color32(25, 25, 25, 128);

			public static Color DefaultRuneHighlightColor = Color.red;
			public static Color CardToUpgrade = new Color32(255, 190, 0, 255);

			public static Color YellowFont = new Color32(255, 209, 129, 255);
			public static Color GrayFont = new Color32(152, 152, 152, 255);
			public static Color LightGrayFont = new Color32(200, 200, 200, 200);

			public static Color InfluenceZoneBorder = Color.cyan;
			public static Color BorealZoneBorder = Color.blue;
			public static Color AreaBorder = Color.green;

			public static Color NeutralTile = new Color32(169, 169, 169, 255);

			/// <summary>
			/// Each plain border has about half the alpha of its Suitable counterpart: road and
			/// nomad land go from 255 to 127, and field and castle from 180 to 90. The RGB values
			/// are shared within each pair.
			/// </summary>
			public static Color SuitableTileFrame = new Color32(59, 222, 59, 180);
			public static Color NonSuitableTileFrame = new Color32(206, 15, 15, 180);
			public static Color NonSuitableBorder = new Color32(206, 15, 15, 180);
			public static Color SuitableRoadBorder = new Color32(255, 233, 4, 255);
			public static Color RoadBorder = new Color32(255, 233, 4, 127);
			public static Color SuitableFieldBorder = new Color32(59, 222, 59, 180);
			public static Color FieldBorder = new Color32(59, 222, 59, 90);
			public static Color SuitableCastleBorder = new Color32(179, 0, 253, 180);
			public static Color CastleBorder = new Color32(179, 0, 253, 90);
			public static Color SuitableNomadLandBorder = new Color32(255, 127, 0, 255);
			public static Color NomadLandBorder = new Color32(255, 127, 0, 127);


			public static class Overlay
			{
				public static Color Green = new Color32(59, 222, 59, 180);
				public static Color Yellow = new Color32(255, 233, 4, 255);
				public static Color BuildingToDestroy = Color.red;
				/// <summary>
				/// These two copy the values of WhiteAlpha0 and WhiteTransparentDraft when Overlay
				/// is initialised. Color is a struct, so later assignments to the originals do not
				/// reach them.
				/// </summary>
				public static Color Transparent = WhiteAlpha0;
				public static Color SemiTransparent = WhiteTransparentDraft;
			}
		}
		
		/// <summary>
		/// Every offset here has z = 0, and all are writable static Vector3 fields. The
		/// Left/Right/Top/Bottom variants give one value per facing for the bow, staff and medevac
		/// shots.
		/// </summary>
		public static class ArrowShotOffsets
		{
			public static Vector3 BorealBowLeft = new Vector3(-0.1f, 0.5f, 0.0f);
			public static Vector3 BorealBowRight = new Vector3(0.2f, 0.5f, 0.0f);
			public static Vector3 BorealStaffTop = new Vector3(-0.15f, 0.5f, 0.0f);
			public static Vector3 BorealStaffBottom = new Vector3(-0.1f, 0.55f, 0.0f);
			public static Vector3 BorealStaffLeft = new Vector3(0.1f, 0.55f, 0.0f);
			public static Vector3 BorealStaffRight = new Vector3(0.15f, 0.5f, 0.0f);
			public static Vector3 Tower = new Vector3(0.0f, 0.4f, 0.0f);
			public static Vector3 DefaultUnit = new Vector3(0.0f, 0.1f, 0.0f);
			public static Vector3 GigaBravator = new Vector3(0.175f, 0, 0);

			public static Vector3 MedevacLeft = new Vector3(-0.069f, 0.031f, 0.0f);
			public static Vector3 MedevacRight = new Vector3(-0.04f, 0.125f, 0.0f);
			public static Vector3 MedevacTop = new Vector3(0.05f, 0.1f, 0.0f);
			public static Vector3 MedevacBottom = new Vector3(0.1f, 0.015f, 0.0f);
		}

		public static class BorderCodes
		{
			/// <summary>
			/// AreaEffect holds the same string as InfluenceZone, so either constant resolves to
			/// the same border code.
			/// </summary>
			public const string AreaEffect = "border_influence_zone";

			public const string InfluenceZone = "border_influence_zone";
			public const string BorealZone = "border_boreal_zone";
		}

		public static class Inputs
		{
			public const KeyCode Redraw = KeyCode.E;
		}

		public static class LocalizationKeys
		{
			/// <summary>
			/// This is a string.Format template: "Unit" as {0} gives "Card_SuperType_Unit".
			/// </summary>
			public const string CardSuperType = "Card_SuperType_{0}";
			public const string Free = "FreeTranslationKey";
			public const string CrownShop = "CrownShop";
		}
		
		public static class ParticipantSlotInfo
		{
			public const string FreeSlotTitle = "InfoParticipantFreeSlotTitle";
			public const string BurnedContractSlotTitle = "InfoParticipantBurnedContractSlotTitle";
			public const string ContractSlotDescription = "InfoParticipantContractSlotDescription";
			/// <summary>
			/// Holds the same sprite name as TranslationKeys.EmptyRelicImage.
			/// </summary>
			public const string FreeIcon = "perk_empty";
			public const string ContractBurnedIcon = "perk_block_slot";
		}

		public static class ReplaceKeys
		{
			/// <summary>
			/// The token has no {n} slot, so string.Format leaves it untouched; it has to be
			/// substituted by plain text replacement.
			/// </summary>
			public const string CardTier = "<card_tier>";
		}

		public static class SortingLayers
		{
			/// <summary>
			/// These names include spaces and must match the project's sorting layer names
			/// character for character.
			/// </summary>
			public const string TileBody = "Tile Body";
			public const string TileBullets = "Tile Bullets";
			public const string Fog = "Fog";
			public const string TileUi = "Tile UI";
			public const string Road = "Road";
			public const string Units = "Units";
			public const string FlyUnits = "FlyUnits";
		}

		public static class Tags
		{
			public const string BravatorColliderObjectTag = "DynamicCollision_Bravator";
			public const string PlayerColliderObjectTag = "DynamicCollision_Player";
		}

		public static class TileConfirmButtonSprites
		{
			/// <summary>
			/// Each colour has three sprite names, one per button state: default, hover and press.
			/// </summary>
			public const string GreenDefault = "ok";
			public const string GreenHover = "ok_hover";
			public const string GreenPress = "ok_press";

			public const string RedDefault = "nook";
			public const string RedHover = "nook_hover";
			public const string RedPress = "nook_press";
		}
		public static class TooltipCodes
		{
			/// <summary>
			/// Every code in this class shares the "tooltips_dynamic_" prefix. The constant names
			/// do not always match their values; IsBravator, for instance, maps to "..._orxcard".
			/// </summary>
			public const string IsFavourite      = "tooltips_dynamic_favourite";
			public const string IsLoop           = "tooltips_dynamic_loop";
			public const string IsStatic         = "tooltips_dynamic_static";
			public const string IsDeathGrow      = "tooltips_dynamic_deathgrow";
			public const string IsGoldScale      = "tooltips_dynamic_goldscale";
			public const string IsGoldMultiplier = "tooltips_dynamic_gold_multiplier";
			public const string FreeMove			= "tooltips_dynamic_free_move";
			public const string IsUniversal		 = "tooltips_dynamic_universal";
			public const string Ethereal			= "tooltips_dynamic_ethereal";
			public const string Holiday			= "tooltips_dynamic_holiday";
			public const string Contract			= "tooltips_dynamic_contract";
			public const string Circle				= "tooltips_dynamic_circle";
			public const string NomadLand			= "tooltips_dynamic_nomadland";
			public const string HolidayPower			= "tooltips_dynamic_holiday_power";
			public const string BorealHouse      = "tooltips_dynamic_boreal_house";
			public const string BorealShop       = "tooltips_dynamic_boreal_shop";
			
			public const string RememberUseCountDuringCampaign       = "tooltips_dynamic_RememberUseCountDuringCampaign";

			public const string IsBravator				= "tooltips_dynamic_orxcard";
			public const string Adaptation          = "tooltips_dynamic_adaptation";
		}

		/// <summary>
		/// Lookups use the string values, which sometimes differ from the constant names.
		/// </summary>
		public static class TranslationKeys
		{
			public const string RequiredCorruption         = "RequiredCorruption";
			public const string Continue                   = "Continue";
			public const string Objective                  = "Objective";
			public const string Event                      = "Event";
			public const string HiddenVaultTitle           = "HiddenVaultTitle";
			public const string HiddenVaultDescription           = "HiddenVaultDescription";
        
			public const string CastleSideCount       = "CastleSideCount";
			public const string NomadLandSideCount    = "NomadLandSideCount";
			public const string RoadSideCount         = "RoadSideCount";
			public const string GoldCapCount          = "GoldCapCount";			
			public const string DeadendState          = "DeadendState";
			public const string RewardsWindowAddCardHint           = "RewardsWindowAddCardHint";
			public const string RewardsWindowAddCardAndBravatorCardHint = "RewardsWindowAddCardAndBravatorCardHint";
			public const string RewardsWindowRemoveCardHint        = "RewardsWindowRemoveCardHint";
			public const string StartCampaignWindowHint   = "StartCampaignWindowHint";
			public const string House                     = "House";
			public const string Barracks                  = "Barracks";
			public const string Road                      = "Road";
			public const string Price                     = "Price";

			public const string RuneEffectsTitle      = "RuneEffectsTitle";
			public const string AuraEffectsTitle      = "AuraEffectsTitle";
			public const string MissionEffectsTitle   = "MissionEffectsTitle";
			public const string CirclePerksTitle      = "CirclePerksTitle";
			public const string WeaponTitle           = "WeaponTitle";
			public const string PotionTitle           = "PotionTitle";
			public const string ProductTitle          = "ProductTitle";
			public const string DictateTitle          = "DictateTitle";
			public const string CommanderTitle        = "CommanderTitle";
			public const string RelicsTitle           = "RelicsTitle";
			public const string ParticipantsTitle     = "ParticipantsTitle";
			public const string EmpowerElementDescription = "EmpowerElementDescription";
			public const string ElementPowerDescription   = "ElementPowerDescription";

			public const string EncyclopediaElementsAttackerLevel = "EncyclopediaElementsAttackerLevel";

			public const string AllFractionCardsUnsealed = "AllFractionCardsUnsealed";

			public const string ActTransitionTitle         = "ActTransitionTitle";
			/// <summary>
			/// SelectMenuContinueButton holds the same key as Continue above, so both resolve to
			/// the same text.
			/// </summary>
			public const string SelectMenuContinueButton   = "Continue";
			public const string SelectMenuFinishButton     = "FinishCampaign";
			public const string InfoPanelLockedActDescription    = "InfoPanelLockedActDescription";
			public const string InfoPanelLockedNodeDescription   = "InfoPanelLockedNodeDescription";
			
			public const string EncyclopediaCampaignVictory = "Victory";
			public const string EncyclopediaCampaignLose    = "Lose";

			public const string UnsealedCardsWindowTitle       = "UnsealedCardsWindowTitle";

			public const string StatisticTitle        = "Statistic_Title";
			/// <summary>
			/// The value says "BravatorBanished" and "VaultsUnlocked" while the constant names say
			/// "Killed" and "Opened". Any search should go by the values.
			/// </summary>
			public const string StatisticBravatorKilled    = "Statistic_BravatorBanished";
			public const string StatisticCardsPlayed  = "Statistic_CardsPlayed";
			public const string StatisticVaultsOpened = "Statistic_VaultsUnlocked";

			public const string SettingsResetConfirmWindowTitle = "SettingsResetConfirmWindowTitle";
			public const string SettingsResetConfirmWindowDescription = "SettingsResetConfirmWindowDescription";
			/// <summary>
			/// The two resolution keys use "ResolutionAnswerWindow" wording in their values, unlike
			/// their constant names.
			/// </summary>
			public const string SettingsResolutionConfirmWindowTitle = "ResolutionAnswerWindowTitle";
			public const string SettingsResolutionConfirmWindowDescription = "ResolutionAnswerWindowDescription";
			public const string SettingsReloadSceneConfirmWindowTitle = "SettingsReloadSceneConfirmWindowTitle";
			public const string SettingsReloadSceneConfirmWindowDescription = "SettingsReloadSceneConfirmWindowDescription";

			public const string InfoPanelActEndTitle    = "InfoPanelActEndTitle";
			public const string InfoPanelActEndDescription = "InfoPanelActEndDescription";
			
			public const string MissionCardSelectWindowHint = "MissionCardSelectWindowHint";
			public const string ShowCardsWindowStashedCardsTillDawn = "ShowCardsWindowStashedCardsTillDawn";
			
			public const string ResetCampaignSaveConfirmWindowTitle    = "ResetCampaignSaveConfirmWindowTitle";
			public const string ResetCampaignSaveOnStartContinueConfirmWindowDescription = "ResetCampaignSaveOnStartContinueConfirmWindowDescription";
			public const string ResetCampaignSaveOnAbandonConfirmWindowDescription = "ResetCampaignSaveOnAbandonConfirmWindowDescription";
			
			public const string AscensionStatusTitle = "AscensionStatusTitle";

			public const string LeaderboardGlobal  = "LeaderboardGlobal";
			public const string LeaderboardFriends = "LeaderboardFriends";

			public const string AuraXFormat         = "AuraXFormat";
			public const string NewGlobal             = "NewGlobal";
			public const string QuestTitleFormatString = "QuestTitleFormatString";
			public const string CollectedSoulsTitle = "CollectedSoulsTitle";
			public const string VillageCaptured = "VillageCaptured";

			public const string BorealPotionEmptyDescription = "BorealPotionEmptyDescription";
		
			public const string BorealHealPotionDescription = "BorealHealPotionDescription";

			public const string CirclePlatformEmptyTitle = "CirclePlatformEmptyTitle";
			public const string CirclePlatformEmptyDescription = "CirclePlatformEmptyDescription";
			
			public const string EmptyRelicDescription = "RelicEmptyDescription";
			/// <summary>
			/// EmptyRelicImage holds a sprite name rather than a translation key, the same text as
			/// ParticipantSlotInfo.FreeIcon.
			/// </summary>
			public const string EmptyRelicImage = "perk_empty";
			
			public const string EmptyWeaponTitle = "WeaponEmptyTitle";
			
			public const string EmptyBorealWeaponDescription = "WeaponBorealEmptyDescription";
			
			public const string HolidayName = "HolidayName";
			
			public const string  InfoObjectDescriptionWonderTitle = "InfoObjectDescriptionWonderTitle";
			public const string  InfoObjectDescriptionWonderBounty = "InfoObjectDescriptionWonderBounty";
		
			public const string  InfoObjectDescriptionContractTitle            = "InfoObjectDescriptionContractTitle";
			public const string  InfoObjectDescriptionContractBounty           = "InfoObjectDescriptionContractBounty";
			public const string  InfoObjectDescriptionContractParticipantsCount = "InfoObjectDescriptionContractParticipantsCount";
			public const string  InfoObjectDescriptionContractPerks            = "InfoObjectDescriptionContractPerks";
			public const string  InfoObjectDescriptionContractElements         = "InfoObjectDescriptionContractElements";

			/// <summary>
			/// Only HealthTitle is a bare word. The other values mix an "Attribute" prefix with
			/// "InfoSelected" keys that differ from the constant names.
			/// </summary>
			public static class Attributes
			{
				public const string HealthTitle      = "Health";
				public const string DefenceTitle     = "AttributeDefenceTitle";
				public const string AoeDefenceTitle  = "AttributeAoeDefenceTitle";
				public const string DamageTitle      = "InfoSelectedDamage";
				public const string AttackRangeTitle = "InfoSelectedRange";
				public const string SpeedTitle       = "InfoSelectedSpeed";
				public const string SoulsTitle       = "InfoSelectedSouls";
				public const string AttackRpmTitle   = "InfoSelectedAttackSpeed";
			}
		}
	}
}
