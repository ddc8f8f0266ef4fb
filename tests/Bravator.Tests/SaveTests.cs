/*
 * Tests how player saves persist in PlayerPrefs and how the content-version migrations rewrite
 * them. Each test instance points Application.persistentDataPath at a fresh temporary directory
 * and starts the application environment. It also records every Debug message, so tests can assert
 * on warnings and errors, and Dispose undoes this setup. Helpers build campaign saves in the v1,
 * v6 and v10 formats; v5 and v10 are produced by mapping an older model through the shared Mapper.
 * Tests either restart the storage so the whole migration chain runs on start, or call one
 * migration step on a LocalStorage pinned to a content version. They then check the stored version
 * and the saved data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Environments;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData;
using Bravator.Core.SaveData.Models;
using Bravator.Core.SaveData.Models.ContentVersion1;
using Bravator.Core.SaveData.Models.ContentVersion5;
using Bravator.Core.SaveData.Models.ContentVersion6;
using Bravator.Core.SaveData.Models.ContentVersion10;
using Host;
using UnityEngine;
using Utils;
using Utils.Migrations;
using Xunit;

namespace Bravator.Tests
{
    /// <summary>
    /// Implements IDisposable so xUnit calls Dispose after each test, which removes the temporary
    /// directory even when an assertion has failed.
    /// </summary>
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// Raw PlayerPrefs key of the content version, used to delete it or to write an unparseable
        /// value past LocalStorage.
        /// </summary>
        private const string ContentVersionKey = "Save_ContentSaveVersion";
        /// <summary>
        /// Raw PlayerPrefs key of the campaign save; tests overwrite it with unreadable text, or
        /// compare its string before and after a step to show the step left it alone.
        /// </summary>
        private const string CampaignKey = "Save_Campaign";

        private readonly string _dataPath;
        /// <summary>
        /// Every Debug message logged since the handler was attached, in order and with its type;
        /// ABrokenSaveIsReadAsNoSave clears it between checks.
        /// </summary>
        private readonly List<(string Text, LogType Type)> _log = new List<(string, LogType)>();

        public SaveTests()
        {
            // A GUID in "N" format (32 hex digits, no hyphens) gives each test its own directory,
            // so tests do not share a PlayerPrefs file.
            _dataPath = Path.Combine(Path.GetTempPath(), "bravator-saves-" + Guid.NewGuid().ToString("N"));
            // Set first, before the environment starts and before any storage in the test is
            // created.
            Application.persistentDataPath = _dataPath;
            ApplicationEnvironment.Start(false, null);
            // ??= creates the Mapper only when none exists yet; the v5, v6 and v10 campaign
            // helpers map through it.
            Mapper.Instance ??= new Mapper();
            // Attached after start-up, so messages logged during ApplicationEnvironment.Start are
            // not recorded.
            Debug.Logged += OnLogged;
        }

        public void Dispose()
        {
            Debug.Logged -= OnLogged;
            Application.persistentDataPath = null;
            // Recursive delete removes the directory together with everything written under it.
            Directory.Delete(_dataPath, true);
        }

        private void OnLogged(string text, LogType type)
        {
            _log.Add((text, type));
        }

        // A new run of the game over the same PlayerPrefs file.
        private static LocalStorage Restart()
        {
            Application.persistentDataPath = Application.persistentDataPath;
            // The tests expect this new instance to repeat start-up work: the reset-version check,
            // the migrations up to version 15, and a FormatException for an unparseable stored
            // version.
            return new LocalStorage();
        }

        // An installed game whose saves are at the given content version.
        private static LocalStorage StorageAt(int? contentVersion)
        {
            var storage = new LocalStorage();
            if (contentVersion.HasValue)
            {
                // Saved before any model, so the migration step under test sees the campaign and
                // fraction saves as being at this version.
                storage.SaveContentVersion(contentVersion.Value);
            }
            else
            {
                // Deleting the key, rather than storing a value, gives the no-version state;
                // GetContentVersion then returns null.
                PlayerPrefs.DeleteKey(ContentVersionKey);
            }

            return storage;
        }

        private static QuestionSaveModel Question(string code)
        {
            return new QuestionSaveModel { Code = code };
        }

        private static CardSaveModel[] Cards(params string[] codes)
        {
            return codes.Select(x => new CardSaveModel { Code = x }).ToArray();
        }

        private static RewardSaveModel[] Rewards(params string[] codes)
        {
            return codes.Select(x => new RewardSaveModel { RewardCode = x }).ToArray();
        }

        /// <summary>
        /// Keyed by fraction code, so passing the same code twice makes ToDictionary throw an
        /// ArgumentException.
        /// </summary>
        private static FractionSaveModel Fractions(params (string Code, bool IsUnlocked, int Experience)[] infos)
        {
            return new FractionSaveModel
            {
                Infos = infos.ToDictionary(x => x.Code, x => new FractionInfoSaveModel { IsUnlocked = x.IsUnlocked, Experience = x.Experience })
            };
        }

        /// <summary>
        /// isHalloween is what the v4-to-v5 step turns into CampaignMode: true becomes Festive in
        /// CampaignV1IsMappedToV5, and false becomes Normal in the v5-to-v6 theory.
        /// </summary>
        private static CampaignSaveModelv1 CampaignV1(bool isHalloween)
        {
            return new CampaignSaveModelv1
            {
                FractionCode = "medieval",
                IsHalloween = isHalloween,
                Acts = new[] { new ActSaveModelv1 { Nodes = new[] { new[] { new ActNodeSaveModelv1 { PreQuestionSaveModel = Question("Medieval_Choose_Adviser_A_B") } } } } },
                Cards = Cards("ability_HealUp_1", "building_mine"),
                AvailableCampaignCards = new List<string> { "ability_MoreArchers_1", "rune_midas" },
                Rewards = Rewards("reward_add_spell_sample_dune"),
                PassedQuestionCodes = new[] { "question_a", "question_b" },
                PostQuestionSaveModel = Question("question_c")
            };
        }

        /// <summary>
        /// The cards, rewards and available cards include entries the later steps remove or rename
        /// (ability_HealUp_1, the _dune rewards, the ability cards), so
        /// TheV7ToV14StepsChangeTheSaves can watch each step act.
        /// </summary>
        private static CampaignSaveModelv6 CampaignV6(string fractionCode = "medieval")
        {
            return new CampaignSaveModelv6
            {
                FractionCode = fractionCode,
                CampaignMode = CampaignMode.Festive,
                Acts = new[] { new ActSaveModelv6 { Nodes = new[] { new[] { new ActNodeSaveModelv6 { PreQuestionSaveModel = Question("Arabian_Choose_Adviser_A_B") } } } } },
                Cards = Cards("ability_HealUp_1", "building_mine"),
                AvailableCampaignCards = new List<string> { "ability_MoreArchers_1", "ability_MoreSwarms_5", "rune_midas" },
                Rewards = Rewards("reward_add_spell_sample_dune", "reward_add_tile_sample_dune", "reward_gold"),
                PostQuestionSaveModel = Question("Medieval_Choose_Adviser_C_D"),
                EncounteredNewAdviserCards = new List<string> { "adviser_medieval_rune" }
            };
        }

        private static CampaignSaveModelv10 CampaignV10(string fractionCode)
        {
            // CrownsCount 2 differs from the 3 that the v9-to-v10 step writes, so reading back 2
            // shows the stored value was kept.
            var campaign = Mapper.Instance.Map<CampaignSaveModelv6, CampaignSaveModelv10>(CampaignV6(fractionCode));
            campaign.CrownsCount = 2;
            return campaign;
        }

        [Fact]
        public void SavesAndKeysOutliveTheRun()
        {
            var storage = new LocalStorage();
            // A fresh install reports content version 15, the last step, and has no campaign save.
            Assert.Equal(15, storage.GetContentVersion());
            Assert.False(storage.HasSave(SaveModelCode.Campaign));

            storage.Save(SaveModelCode.Campaign, CampaignV10("arabian"));
            storage.Save(SaveModelCode.Fraction, Fractions(("arabian", true, 40)));
            Assert.True(PlayerPrefs.HasKey(CampaignKey));
            // Once storage exists and has saved, the reset-version key holds 0.9.1;
            // SavesOfAnOlderResetVersionAreDropped depends on this value.
            Assert.Equal("0.9.1", PlayerPrefs.GetString("ResetAllVersionKey"));

            var next = Restart();
            Assert.Equal(15, next.GetContentVersion());
            // Nested acts, cards, the mode and CrownsCount all survive the round trip through
            // PlayerPrefs.
            var campaign = next.Load<CampaignSaveModelv10>(SaveModelCode.Campaign);
            Assert.Equal("arabian", campaign.FractionCode);
            Assert.Equal(2, campaign.CrownsCount);
            Assert.Equal(CampaignMode.Festive, campaign.CampaignMode);
            Assert.Equal(new[] { "ability_HealUp_1", "building_mine" }, campaign.Cards.Select(x => x.Code));
            Assert.Equal("Arabian_Choose_Adviser_A_B", campaign.Acts[0].Nodes[0][0].PreQuestionSaveModel.Code);
            Assert.Equal(40, next.Load<FractionSaveModel>(SaveModelCode.Fraction).Infos["arabian"].Experience);

            // Clear removes only the campaign save, so the next restart finds no campaign and
            // TryLoad returns false.
            next.Clear(SaveModelCode.Campaign);
            Assert.False(Restart().TryLoad(SaveModelCode.Campaign, out CampaignSaveModelv10 _));
        }

        [Fact]
        public void SavesOfAnOlderResetVersionAreDropped()
        {
            new LocalStorage().Save(SaveModelCode.Fraction, Fractions(("medieval", true, 0)));
            // Replaces the stamp with an older one, so the next start drops the saves, writes
            // 0.9.1 again and sets version 15.
            PlayerPrefs.SetString("ResetAllVersionKey", "0.9.0");

            var storage = Restart();

            Assert.False(storage.HasSave(SaveModelCode.Fraction));
            Assert.Equal("0.9.1", PlayerPrefs.GetString("ResetAllVersionKey"));
            Assert.Equal(15, storage.GetContentVersion());
        }

        [Fact]
        public void PlayerOptionsOutliveTheRun()
        {
            var options = new PlayerOptionsManager(new LocalStorage());
            // Constructing the manager already writes the default language en to PlayerPrefs, as
            // the next assertion checks.
            Assert.Equal("en", options.SelectedLanguageCode);
            Assert.Equal("en", PlayerPrefs.GetString("SelectedLanguageCode"));
            Assert.False(options.IsTutorialHidden);

            options.SelectedLanguageCode = "de";
            options.IsTutorialHidden = true;
            options.CurrentTipsIndex = 4;

            // No explicit save is called, so the setters above must persist each value on
            // assignment for the restart to see them.
            var next = new PlayerOptionsManager(Restart());
            Assert.Equal("de", next.SelectedLanguageCode);
            Assert.True(next.IsTutorialHidden);
            Assert.Equal(4, next.CurrentTipsIndex);
        }

        [Fact]
        public void AnOldSaveGoesThroughEveryMigrationOnStart()
        {
            // Starts at version 4 with a v1 campaign, so the restart must run every step from
            // v4-to-v5 through v15.
            var storage = StorageAt(4);
            storage.Save(SaveModelCode.Campaign, CampaignV1(true));
            storage.Save(SaveModelCode.Fraction, Fractions(("medieval", true, 0)));
            storage.Save(SaveModelCode.FractionCards, new FractionCardsProgressSaveModel { UnsealedCodes = new List<string> { "rune_midas", "building_mine" } });
            storage.Save(SaveModelCode.ArtifactCardsProgress, new ArtifactCardsProgressSaveModel());

            var next = Restart();

            Assert.Equal(15, next.GetContentVersion());
            var campaign = next.Load<CampaignSaveModelv10>(SaveModelCode.Campaign);
            Assert.Equal(CampaignMode.Festive, campaign.CampaignMode);
            // v4-to-v5 leaves an empty last-passed list and the campaign has one reward, the first
            // case of the v5-to-v6 theory, so no post question is kept.
            Assert.Null(campaign.PostQuestionSaveModel);
            // ability_HealUp_1 is removed by the v6-to-v7 step.
            Assert.Equal(new[] { "building_mine" }, campaign.Cards.Select(x => x.Code));
            // The v8-to-v9 step strips the _dune suffix from reward codes.
            Assert.Equal("reward_add_spell_sample", campaign.Rewards[0].RewardCode);
            // 3 is the crown count the v9-to-v10 step writes.
            Assert.Equal(3, campaign.CrownsCount);
            // ability_MoreArchers_1 is dropped by v10-to-v11, and the four medieval advisers are
            // appended by v11-to-v12.
            Assert.Equal(new[] { "rune_midas", "adviser_medieval_economy", "adviser_medieval_castle", "adviser_medieval_rune", "adviser_medieval_warrior" }, campaign.AvailableCampaignCards);
            Assert.Equal("question_choose_adviser", campaign.Acts[0].Nodes[0][0].PreQuestionSaveModel.Code);
            Assert.Equal("medieval_default", campaign.SubFractionCode);
            var fractions = next.Load<FractionSaveModel>(SaveModelCode.Fraction);
            // Experience 0 becomes 60 through the v7-to-v8 step.
            Assert.Equal(60, fractions.Infos["medieval"].Experience);
            // The v14 step unlocks slav, and the v12-to-v13 step deletes the artifact progress
            // save.
            Assert.True(fractions.Infos["slav"].IsUnlocked);
            Assert.False(next.HasSave(SaveModelCode.ArtifactCardsProgress));
        }

        [Theory]
        [InlineData(typeof(CampaignSaveModelv1), 4)]
        [InlineData(typeof(CampaignSaveModelv5), 5)]
        [InlineData(typeof(CampaignSaveModelv6), 6)]
        public void AMissingContentVersionIsFoundFromTheCampaignFormat(Type modelType, int expectedVersion)
        {
            // With no version key, ContentVersionSaveKeyFixMigration is expected to infer the
            // version from the format the campaign parses as: v1 gives 4, v5 gives 5 and v6 gives
            // 6.
            var storage = StorageAt(null);
            var v1 = CampaignV1(false);
            var v5 = Mapper.Instance.Map<CampaignSaveModelv1, CampaignSaveModelv5>(v1);
            // Builds the campaign in the requested format, mapping v1 to v5 and then v5 to v6, so
            // all three rows share the same content.
            ISaveModel campaign = modelType == typeof(CampaignSaveModelv1) ? v1
                : modelType == typeof(CampaignSaveModelv5) ? v5
                : Mapper.Instance.Map<CampaignSaveModelv5, CampaignSaveModelv6>(v5);
            storage.Save(SaveModelCode.Campaign, campaign);

            ContentVersionSaveKeyFixMigration.Migrate(storage);

            Assert.Equal(expectedVersion, storage.GetContentVersion());
            Assert.True(storage.HasSave(SaveModelCode.Campaign));
        }

        [Fact]
        public void AnUnreadableCampaignWithoutContentVersionIsCleared()
        {
            var storage = StorageAt(null);
            storage.Save(SaveModelCode.Campaign, CampaignV1(false));
            // Text that parses as none of the campaign formats.
            PlayerPrefs.SetString(CampaignKey, "Unknown: 1");

            ContentVersionSaveKeyFixMigration.Migrate(storage);

            // For an unreadable campaign the version falls back to 6, the campaign is deleted and
            // an error is logged.
            Assert.Equal(6, storage.GetContentVersion());
            Assert.False(storage.HasSave(SaveModelCode.Campaign));
            Assert.Contains(_log, x => x.Text.Contains("Invalid Campaign version. Campaign cleared!"));
        }

        [Fact]
        public void SavesWithoutContentVersionGetTheNewPlayerFixes()
        {
            var storage = StorageAt(null);
            storage.Save(SaveModelCode.Fraction, Fractions(("medieval", true, 10)));

            // Both new-player steps run on storage without a version: Arabian gets unlocked, low
            // graphics is saved as false, and the version key stays absent.
            UnlockArabFractionErrorContentMigration.Migrate(storage);
            NewPlayerAutoSettingsActivator.Migrate(storage);

            Assert.True(storage.Load<FractionSaveModel>(SaveModelCode.Fraction).Infos["arabian"].IsUnlocked);
            Assert.False(storage.LoadByKeyBool("EnableLowGraphics"));
            Assert.Null(storage.GetContentVersion());
        }

        [Fact]
        public void CampaignV1IsMappedToV5()
        {
            var storage = StorageAt(4);
            storage.Save(SaveModelCode.Campaign, CampaignV1(true));

            MigrationV4ToV5.Migrate(storage);

            Assert.Equal(5, storage.GetContentVersion());
            // After the step the campaign parses only as v5, no longer as v1.
            Assert.True(storage.IsValidSaveModel<CampaignSaveModelv5>(SaveModelCode.Campaign));
            Assert.False(storage.IsValidSaveModel<CampaignSaveModelv1>(SaveModelCode.Campaign));
            var campaign = storage.Load<CampaignSaveModelv5>(SaveModelCode.Campaign);
            Assert.Equal(CampaignMode.Festive, campaign.CampaignMode);
            Assert.Equal("medieval", campaign.FractionCode);
            Assert.Equal(new[] { "question_a", "question_b" }, campaign.PassedQuestionCodes);
            // v5 adds LastPassedNodePotsQuestionCodes, which starts empty for a mapped v1
            // campaign.
            Assert.Empty(campaign.LastPassedNodePotsQuestionCodes);
            Assert.Equal("Medieval_Choose_Adviser_A_B", campaign.Acts[0].Nodes[0][0].PreQuestionSaveModel.Code);
        }

        /// <summary>
        /// Rows: with one reward and a code list, no post question is kept. With one reward and a
        /// null list, the last passed code question_b becomes the post question, marked passed.
        /// With no reward, the v1 post question question_c is kept unpassed.
        /// </summary>
        [Theory]
        [InlineData(1, new[] { "question_d" }, null)]
        [InlineData(1, null, "question_b")]
        [InlineData(0, new[] { "question_d" }, "question_c")]
        public void CampaignV5IsMappedToV6WithItsPostQuestion(int rewardCount, string[] lastPassedNodePostQuestionCodes, string expectedPostQuestion)
        {
            var storage = StorageAt(5);
            var v5 = Mapper.Instance.Map<CampaignSaveModelv1, CampaignSaveModelv5>(CampaignV1(false));
            // Take(rewardCount) leaves either the one reward_gold entry or none.
            v5.Rewards = Rewards("reward_gold").Take(rewardCount).ToArray();
            v5.LastPassedNodePotsQuestionCodes = lastPassedNodePostQuestionCodes;
            storage.Save(SaveModelCode.Campaign, v5);

            MigrationV5ToV6.Migrate(storage);

            Assert.Equal(6, storage.GetContentVersion());
            var campaign = storage.Load<CampaignSaveModelv6>(SaveModelCode.Campaign);
            Assert.Equal(expectedPostQuestion, campaign.PostQuestionSaveModel?.Code);
            // IsPassed is expected only for the question_b row; the null-safe comparison treats an
            // absent post question as not passed.
            Assert.Equal(expectedPostQuestion == "question_b", campaign.PostQuestionSaveModel?.IsPassed == true);
            // CampaignV1(false) has no Halloween flag, so the mapped mode is Normal.
            Assert.Equal(CampaignMode.Normal, campaign.CampaignMode);
            Assert.Equal(new[] { "ability_HealUp_1", "building_mine" }, campaign.Cards.Select(x => x.Code));
        }

        [Fact]
        public void TheV7ToV14StepsChangeTheSaves()
        {
            // Each step raises the version by exactly one and acts only at its own starting
            // version, so they are called in order on the same storage.
            var storage = StorageAt(6);
            storage.Save(SaveModelCode.Campaign, CampaignV6("arabian"));
            storage.Save(SaveModelCode.Fraction, Fractions(("medieval", true, 5), ("arabian", true, 5)));
            storage.Save(SaveModelCode.FractionCards, new FractionCardsProgressSaveModel { UnsealedCodes = new List<string> { "runic_altar", "bastion_sniper", "palace", "unknown" } });
            storage.Save(SaveModelCode.ArtifactCardsProgress, new ArtifactCardsProgressSaveModel());

            MigrationV6ToV7.Migrate(storage);
            Assert.Equal(7, storage.GetContentVersion());
            // Of the two cards only building_mine remains.
            Assert.Equal(new[] { "building_mine" }, storage.Load<CampaignSaveModelv6>(SaveModelCode.Campaign).Cards.Select(x => x.Code));

            MigrationV7ToV8.Migrate(storage);
            Assert.Equal(8, storage.GetContentVersion());
            var fractions = storage.Load<FractionSaveModel>(SaveModelCode.Fraction);
            // From experience 5, v7-to-v8 gives 60 for medieval and 30 for arabian.
            Assert.Equal(60, fractions.Infos["medieval"].Experience);
            Assert.Equal(30, fractions.Infos["arabian"].Experience);

            MigrationV8ToV9.Migrate(storage);
            Assert.Equal(9, storage.GetContentVersion());
            // Only the _dune suffix is removed; reward_gold has none and is unchanged.
            Assert.Equal(new[] { "reward_add_spell_sample", "reward_add_tile_sample", "reward_gold" }, storage.Load<CampaignSaveModelv6>(SaveModelCode.Campaign).Rewards.Select(x => x.RewardCode));

            MigrationV9ToV10.Migrate(storage);
            Assert.Equal(10, storage.GetContentVersion());
            var v10 = storage.Load<CampaignSaveModelv10>(SaveModelCode.Campaign);
            Assert.Equal(3, v10.CrownsCount);
            // SubFractionCode is only filled in by the v15 step.
            Assert.Null(v10.SubFractionCode);
            Assert.Equal(new[] { "adviser_medieval_rune" }, v10.EncounteredNewAdviserCards);

            MigrationV10ToV11.Migrate(storage);
            Assert.Equal(11, storage.GetContentVersion());
            // Both ability entries are dropped from the available cards, leaving rune_midas.
            Assert.Equal(new[] { "rune_midas" }, storage.Load<CampaignSaveModelv10>(SaveModelCode.Campaign).AvailableCampaignCards);

            MigrationV11ToV12.Migrate(storage);
            Assert.Equal(12, storage.GetContentVersion());
            v10 = storage.Load<CampaignSaveModelv10>(SaveModelCode.Campaign);
            var preQuestion = v10.Acts[0].Nodes[0][0].PreQuestionSaveModel;
            Assert.Equal("question_choose_adviser", preQuestion.Code);
            // The pre question becomes question_choose_adviser with two Arabian advisers as
            // answers; the campaign's fraction is arabian.
            Assert.Equal(new[] { "adviser_arabian_weapon", "adviser_arabian_dictate" }, preQuestion.Answers.Select(x => x.CardCode));
            Assert.Equal("question_choose_adviser", v10.PostQuestionSaveModel.Code);
            Assert.Equal(new[] { "adviser_medieval_rune", "adviser_medieval_warrior" }, v10.PostQuestionSaveModel.Answers.Select(x => x.CardCode));
            // The four Arabian advisers are appended after the cards already available.
            Assert.Equal(new[] { "rune_midas", "adviser_arabian_weapon", "adviser_arabian_dictate", "adviser_arabian_architect", "adviser_arabian_influence" }, v10.AvailableCampaignCards);

            MigrationV12ToV13.Migrate(storage);
            Assert.Equal(13, storage.GetContentVersion());
            Assert.False(storage.HasSave(SaveModelCode.ArtifactCardsProgress));

            MigrationToV14.Migrate(storage);
            Assert.Equal(14, storage.GetContentVersion());
            Assert.True(storage.Load<FractionSaveModel>(SaveModelCode.Fraction).Infos["slav"].IsUnlocked);

            MigrationToV15.Migrate(storage);
            Assert.Equal(15, storage.GetContentVersion());
            // The subfraction is the fraction code with _default appended.
            Assert.Equal("arabian_default", storage.Load<CampaignSaveModelv10>(SaveModelCode.Campaign).SubFractionCode);
        }

        [Fact]
        public void AMigratedCampaignIsContinuedOnItsMap()
        {
            var storage = StorageAt(6);
            var campaign = CampaignV6();
            campaign.Cards = Cards("tile_field", "tile_road", "building_mine");
            storage.Save(SaveModelCode.Campaign, campaign);
            storage.Save(SaveModelCode.Fraction, Fractions(("medieval", true, 0)));
            storage.Save(SaveModelCode.FractionCards, new FractionCardsProgressSaveModel { UnsealedCodes = new List<string> { "tile_field" } });

            // A fresh game process goes through the main scene and continues the saved campaign,
            // so the map shows the migrated save.
            GameRunTests.FreshProcess();
            Program.Start(new[] { SceneBuilder.MainScene });
            var map = GameRunTests.Run("frames 10", "click _skipButton", "frames 60", "call SceneStateController.StartOrContinueGame", "frames 60");

            Assert.Contains("_titleMissionText [text: \"First battle\"]", map);
            // Three crowns come from v9-to-v10, and the three saved cards show as two after the
            // migrations.
            Assert.Contains("_crownsCountText [text: \"3\"]", map);
            Assert.Contains("_cardCountText [text: \"2\"]", map);
        }

        [Fact]
        public void MigrationsWithoutSavesOnlyRaiseTheVersion()
        {
            var storage = StorageAt(null);
            // Without a version key or any save, the v6-to-v7 step still runs and writes 7.
            MigrationV6ToV7.Migrate(storage);
            Assert.Equal(7, storage.GetContentVersion());

            storage.SaveContentVersion(13);
            MigrationToV14.Migrate(storage);
            // The v14 step creates a fraction save with slav unlocked even though none existed.
            Assert.True(storage.Load<FractionSaveModel>(SaveModelCode.Fraction).Infos["slav"].IsUnlocked);
            Assert.Equal(14, storage.GetContentVersion());
        }

        /// <summary>
        /// Each pair is a step and a version at which the step must do nothing. For most steps this
        /// is the version they produce, or null; v10-to-v11 is paired with 9, a version below its
        /// own.
        /// </summary>
        public static IEnumerable<object[]> StepsAtAnotherVersion()
        {
            var steps = new (Action<LocalStorage> Migrate, int? Version)[]
            {
                (ContentVersionSaveKeyFixMigration.Migrate, 6),
                (UnlockArabFractionErrorContentMigration.Migrate, 6),
                (NewPlayerAutoSettingsActivator.Migrate, 6),
                (MigrationV4ToV5.Migrate, 5),
                (MigrationV4ToV5.Migrate, null),
                (MigrationV5ToV6.Migrate, 6),
                (MigrationV6ToV7.Migrate, 7),
                (MigrationV7ToV8.Migrate, 8),
                (MigrationV8ToV9.Migrate, 9),
                (MigrationV9ToV10.Migrate, 10),
                (MigrationV10ToV11.Migrate, 9),
                (MigrationV11ToV12.Migrate, 12),
                (MigrationV12ToV13.Migrate, 13),
                (MigrationToV14.Migrate, 14),
                (MigrationToV14.Migrate, null),
                (MigrationToV15.Migrate, 15),
                (MigrationToV15.Migrate, null)
            };
            return steps.Select(x => new object[] { x.Migrate, x.Version });
        }

        [Theory]
        [MemberData(nameof(StepsAtAnotherVersion))]
        public void AStepSkipsSavesOfAnotherVersion(Action<LocalStorage> migrate, int? version)
        {
            // A v10 campaign, a fraction save and artifact progress are written, and their raw
            // strings are captured before the step runs.
            var storage = StorageAt(version);
            storage.Save(SaveModelCode.Campaign, CampaignV10("medieval"));
            storage.Save(SaveModelCode.Fraction, Fractions(("medieval", true, 5)));
            storage.Save(SaveModelCode.ArtifactCardsProgress, new ArtifactCardsProgressSaveModel());
            var campaign = PlayerPrefs.GetString(CampaignKey);
            var fractions = PlayerPrefs.GetString("Save_Fraction");

            migrate(storage);

            // The version, both raw strings, the artifact save and the absent low-graphics flag
            // must all be unchanged.
            Assert.Equal(version, storage.GetContentVersion());
            Assert.Equal(campaign, PlayerPrefs.GetString(CampaignKey));
            Assert.Equal(fractions, PlayerPrefs.GetString("Save_Fraction"));
            Assert.True(storage.HasSave(SaveModelCode.ArtifactCardsProgress));
            Assert.Null(storage.LoadByKeyBool("EnableLowGraphics"));
        }

        [Fact]
        public void MigrationErrorPathsAreKept()
        {
            var storage = StorageAt(7);
            storage.Save(SaveModelCode.Fraction, Fractions(("medieval", true, 5)));
            // Without a campaign save, the v7-to-v8 step leaves both the version and the
            // experience as they were.
            MigrationV7ToV8.Migrate(storage);
            Assert.Equal(7, storage.GetContentVersion());
            Assert.Equal(5, storage.Load<FractionSaveModel>(SaveModelCode.Fraction).Infos["medieval"].Experience);

            storage.SaveContentVersion(14);
            storage.Save(SaveModelCode.Campaign, CampaignV10("asian"));
            // A campaign with the fraction code asian makes the v15 step throw
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => MigrationToV15.Migrate(storage));
        }

        [Fact]
        public void ABrokenSaveIsReadAsNoSave()
        {
            var storage = new LocalStorage();
            storage.Save(SaveModelCode.Campaign, CampaignV10("medieval"));
            // Replaces the saved campaign with text that cannot be parsed.
            PlayerPrefs.SetString(CampaignKey, "Cards: [");

            // Load returns null and logs an error with the fixed text checked below.
            Assert.Null(storage.Load<CampaignSaveModelv10>(SaveModelCode.Campaign));
            Assert.Contains(_log, x => x.Type == LogType.Error && x.Text.StartsWith("Не удалось загрузить данные игрока") && x.Text.EndsWith("Данные обнулены."));
            _log.Clear();
            // TryLoad on the same broken save returns false without logging anything.
            Assert.False(storage.TryLoad(SaveModelCode.Campaign, out CampaignSaveModelv10 _));
            Assert.Empty(_log);
            Assert.False(storage.IsValidSaveModel<CampaignSaveModelv10>(SaveModelCode.Campaign));

            storage.Save(SaveModelCode.Fraction, Fractions(("medieval", true, 5)));
            // Stamps the fraction save with a save version the code does not accept; Load then
            // returns null and logs a warning naming the model and the version.
            PlayerPrefs.SetString("SaveVersion_Fraction", "0.11.0.0");
            Assert.Null(storage.Load<FractionSaveModel>(SaveModelCode.Fraction));
            Assert.Contains(_log, x => x.Type == LogType.Warning && x.Text.Contains("FractionSaveModel") && x.Text.Contains("0.11.0.0"));
        }

        [Fact]
        public void ABrokenContentVersionStopsTheStart()
        {
            new LocalStorage();
            // "v15" is not an integer, so the next start throws FormatException while reading the
            // version.
            PlayerPrefs.SetString(ContentVersionKey, "v15");

            Assert.Throws<FormatException>(() => Restart());
        }
    }
}
