/*
 * Stores game saves and settings as strings in Unity PlayerPrefs, serializing save models to YAML
 * with YamlDotNet. Each save model has a data key, prefixed by the application environment, and a
 * separate version key. On load, the stored version must equal the version listed for that code in
 * _saveVersions, so a mismatched save comes back as null. Construction checks a global reset
 * marker: an unknown marker wipes all prefs, while a matching marker runs the chain of migrations
 * against this instance. The current content version is then written. Plain key/value helpers read
 * and write raw keys with no prefix, as invariant-culture text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bravator.Core;
using Bravator.Core.Environments;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData;
using Bravator.Core.Utils;
using UnityEngine;
using YamlDotNet.Serialization;
using Utils.Migrations;

namespace Utils
{
    public class LocalStorage : ILocalStorage
    {
        /// <summary>
        /// Data-key templates, one per environment; GetKey picks one from
        /// ApplicationEnvironment.Type.
        /// </summary>
        private const string SaveFormatKey = "Save_{0}";
        private const string SaveDebugFormatKey = "Save_Debug_{0}";
        private const string SaveDevelopFormatKey = "Save_Develop_{0}";
        private const string SavePreviewFormatKey = "Save_Preview_{0}";
        private const string SaveBetaFormatKey = "Save_Beta_{0}";

        /// <summary>
        /// Version keys are formatted straight from the code, without an environment prefix, so all
        /// environments share them.
        /// </summary>
        private const string SaveVersionFormatKey = "SaveVersion_{0}";
        /// <summary>
        /// When the stored value differs from CurrentResetAllVersion and is not empty, the
        /// constructor wipes every PlayerPrefs entry.
        /// </summary>
        private const string ResetAllVersionKey = "ResetAllVersionKey";
        private const string CurrentResetAllVersion = "0.9.1";

        private const string ContentVersionKey = "ContentSaveVersion";
        /// <summary>
        /// Written on every construction, after any migrations have run.
        /// </summary>
        private const int CurrentContentVersion = 15;

        private class LocalStorageSaveData
        {
            public SaveModelCode Code { get; }
            public string Version { get; }

            public LocalStorageSaveData(SaveModelCode code, string version)
            {
                Code = code;
                Version = version;
            }
        }

        /// <summary>
        /// Each code used with Load, Save or TryLoad must appear here exactly once, or
        /// GetActualVersion throws. Changing a code's version string makes Load return null for
        /// saves written under the old string.
        /// </summary>
        private static readonly List<LocalStorageSaveData> _saveVersions = new List<LocalStorageSaveData>
        {
            new LocalStorageSaveData(SaveModelCode.World, "0.7.0"),
            new LocalStorageSaveData(SaveModelCode.WorldMap, "0.7.1.1"),
            new LocalStorageSaveData(SaveModelCode.Tutorial, "0.7.0"),
            new LocalStorageSaveData(SaveModelCode.TutorialVideo, "0.7.0"),
            new LocalStorageSaveData(SaveModelCode.TutorialFrame, "0.7.1"),
            new LocalStorageSaveData(SaveModelCode.TutorialShort, "0.7.0"),
            new LocalStorageSaveData(SaveModelCode.LocalPrefs, "0.7.0"),
            new LocalStorageSaveData(SaveModelCode.ProductionDay, "0.8.0.3"),
            new LocalStorageSaveData(SaveModelCode.ProductionWeek, "0.8.1.0"),
            new LocalStorageSaveData(SaveModelCode.WorldPlayer, "0.8.1.0"),
            new LocalStorageSaveData(SaveModelCode.WorldState, "0.8.1.0"),
            new LocalStorageSaveData(SaveModelCode.WorldProgress, "0.9.0.4.2"),
            new LocalStorageSaveData(SaveModelCode.ProductionLoyaltyTemp, "0.11.0.0"),
            new LocalStorageSaveData(SaveModelCode.Production, "0.12.0.0"),
            new LocalStorageSaveData(SaveModelCode.Campaign, "0.12.0.0"),
            new LocalStorageSaveData(SaveModelCode.Fraction, "0.12.0.0"),
            new LocalStorageSaveData(SaveModelCode.FractionCards, "0.12.0.0"),
            new LocalStorageSaveData(SaveModelCode.ArtifactCardsProgress, "0.12.0.0")
        };

        public LocalStorage()
        {
            Debug.Log($"LocalStorage - CTOR: CurrentContentVersion={CurrentContentVersion}");
            Debug.Log($"LocalStorage - CTOR: GetContentVersion={GetContentVersion()}");


            // PlayerPrefs.GetString returns an empty string for a missing key, which is how a
            // first run is detected.
            var currentResetAllVersion = PlayerPrefs.GetString(ResetAllVersionKey);
            if (currentResetAllVersion != CurrentResetAllVersion)
            {
                if (string.IsNullOrEmpty(currentResetAllVersion))
                {
                    Debug.Log($"LocalStorage - CTOR: First run!");
                }
                else
                {
                    Debug.LogWarning($"LocalStorage - CTOR: Old global version v{currentResetAllVersion} found! Current version is v{CurrentResetAllVersion}. Reset.");
                    // This also deletes the marker and content version, so the freshly written
                    // values below are the only ones left.
                    PlayerPrefs.DeleteAll();
                }

                PlayerPrefs.SetString(ResetAllVersionKey, CurrentResetAllVersion);
            }
            else
            {
                // Migrations run only when the marker already matches, never on a first run or
                // right after a wipe. They receive this instance and run in the listed order.
                Migrate();
            }

            // Runs after Migrate, so GetContentVersion still returns the previously stored number
            // while the migrations execute.
            SaveContentVersion(CurrentContentVersion);
        }

        private void Migrate()
        {
            Debug.Log("LocalStorage - Migrate: Started!");

            ContentVersionSaveKeyFixMigration.Migrate(this);
            UnlockArabFractionErrorContentMigration.Migrate(this);
            NewPlayerAutoSettingsActivator.Migrate(this);
            MigrationV4ToV5.Migrate(this);
            MigrationV5ToV6.Migrate(this);
            MigrationV6ToV7.Migrate(this);
            MigrationV7ToV8.Migrate(this);
            MigrationV8ToV9.Migrate(this);
            MigrationV9ToV10.Migrate(this);
            MigrationV10ToV11.Migrate(this);
            MigrationV11ToV12.Migrate(this);
            MigrationV12ToV13.Migrate(this);
            MigrationToV14.Migrate(this);
            MigrationToV15.Migrate(this);

            Debug.Log("LocalStorage - Migrate: Ended!");
        }

        /// <summary>
        /// Returns null when nothing is stored. The data key is environment-prefixed, and int.Parse
        /// throws if the stored text is not an integer.
        /// </summary>
        public int? GetContentVersion()
        {
            var version = PlayerPrefs.GetString(GetKey(ContentVersionKey));
            if (string.IsNullOrEmpty(version))
            {
                return null;
            }

            return int.Parse(version);
        }

        public void SaveContentVersion(int contentVersion)
        {
            PlayerPrefs.SetString(GetKey(ContentVersionKey), contentVersion.ToString());
            Debug.Log($"LocalStorage - SaveContentVersion: Saved contentVersion={contentVersion}");
        }

        public void ClearAll()
        {
            // This removes the reset marker too, so the next construction takes the first-run
            // branch and skips migrations.
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Deletes the data and version keys of every code in _saveVersions for the current
        /// environment. Raw keys and the content version are kept.
        /// </summary>
        public void ClearAllSaveModels()
        {
            foreach (var saveVersion in _saveVersions)
            {
                PlayerPrefs.DeleteKey(GetKey(saveVersion.Code.ToString()));
                PlayerPrefs.DeleteKey(string.Format(SaveVersionFormatKey, saveVersion.Code));
            }
        }

        /// <summary>
        /// Raw-key accessors get no environment prefix; a missing key reads as an empty string.
        /// </summary>
        public string LoadByKey(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void SaveByKey(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public bool? LoadByKeyBool(string key)
        {
            // bool.ToString writes "True" or "False". A missing or unparsable value gives null,
            // not false.
            if (bool.TryParse(PlayerPrefs.GetString(key), out var value))
            {
                return value;
            }

            return null;
        }

        public void SaveByKeyBool(string key, bool value)
        {
            PlayerPrefs.SetString(key, value.ToString());
        }

        public float? LoadByKeyFloat(string key)
        {
            // Invariant culture makes a stored "1.5" parse the same under any device locale; an
            // empty or bad string yields null.
            if (float.TryParse(PlayerPrefs.GetString(key), NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
            {
                return value;
            }

            return null;
        }

        public void SaveByKeyFloat(string key, float value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public int? LoadByKeyInt(string key)
        {
            if (int.TryParse(PlayerPrefs.GetString(key), NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
            {
                return value;
            }

            return null;
        }

        public void SaveByKeyInt(string key, int value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Checks only the data key; Load can still return null when the version key is missing or
        /// differs.
        /// </summary>
        public bool HasSave(SaveModelCode saveModelCode)
        {
            return PlayerPrefs.HasKey(GetKey(saveModelCode.ToString()));
        }

        /// <summary>
        /// A missing save counts as valid. Otherwise the stored text must deserialize to T without
        /// throwing. The version key is not checked.
        /// </summary>
        public bool IsValidSaveModel<T>(SaveModelCode saveModelCode) where T : class, ISaveModel
        {
            var saveKey = GetKey(saveModelCode.ToString());
            if (!PlayerPrefs.HasKey(saveKey))
            {
                return true;
            }

            try
            {
                var serializedEntity = PlayerPrefs.GetString(saveKey);
                new Deserializer().Deserialize<T>(serializedEntity);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public bool TryGetSavedEntitySerializedString(SaveModelCode saveModelCode, out string serializedEntity)
        {
            serializedEntity = string.Empty;

            var key = GetKey(saveModelCode.ToString());
            if (PlayerPrefs.HasKey(key))
            {
                serializedEntity = PlayerPrefs.GetString(key);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calls Load with logging off, so a missing save, a version mismatch and a deserialization
        /// failure all quietly return false.
        /// </summary>
        public bool TryLoad<T>(SaveModelCode saveModelCode, out T result) where T : class, ISaveModel
        {
            result = Load<T>(saveModelCode, false);
            return result != null;
        }

        public T Load<T>(SaveModelCode saveModelCode) where T : class, ISaveModel
        {
            return Load<T>(saveModelCode, true);
        }

        private T Load<T>(SaveModelCode saveModelCode, bool logEnabled) where T : class, ISaveModel
        {
            var savedVersion = PlayerPrefs.GetString(GetVersionKey(saveModelCode));
            var actualVersion = GetActualVersion(saveModelCode);

            T result = null;

            if (!string.IsNullOrEmpty(savedVersion) && savedVersion == actualVersion)
            {
                try
                {
                    // Its bool result is ignored; the version check above is what gates this read.
                    TryGetSavedEntitySerializedString(saveModelCode, out var serializedEntity);
                    result = new Deserializer().Deserialize<T>(serializedEntity);
                }
                catch (Exception e)
                {
                    if (logEnabled)
                    {
                        // Exceptions are swallowed, so the caller only sees a null result.
                        Debug.LogError($"Не удалось загрузить данные игрока. ErrorMessage: \"{e.Message}\". \"{e.InnerException?.Message}\". Данные обнулены.");
                    }
                }
            }
            else
            {
                // With no stored version, null is returned with nothing logged.
                if (!string.IsNullOrEmpty(savedVersion))
                {
                    if (logEnabled)
                    {
                        Debug.LogWarning($"Версия данных {typeof(T).Name} игрока {savedVersion} не совпадает с версией приложения {actualVersion}. Данные обнулены.");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the YAML data, then stamps the current version for the code, which is what lets a
        /// later Load accept it.
        /// </summary>
        public void Save(SaveModelCode saveModelCode, ISaveModel entity)
        {
            var serializer = new Serializer();

            PlayerPrefs.SetString(GetKey(saveModelCode.ToString()), serializer.Serialize(entity));
            PlayerPrefs.SetString(GetVersionKey(saveModelCode), GetActualVersion(saveModelCode));
        }

        public void Clear(SaveModelCode saveModelCode)
        {
            PlayerPrefs.DeleteKey(GetKey(saveModelCode.ToString()));
            PlayerPrefs.DeleteKey(GetVersionKey(saveModelCode));
        }

        /// <summary>
        /// Example: code World gives "Save_World" in Production and "Save_Debug_World" in Debug.
        /// Any other environment value throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetKey(string key)
        {
            switch (ApplicationEnvironment.Type)
            {
                case Enums.ApplicationEnvironmentType.Debug:
                    return string.Format(SaveDebugFormatKey, key);
                case Enums.ApplicationEnvironmentType.Development:
                    return string.Format(SaveDevelopFormatKey, key);
                case Enums.ApplicationEnvironmentType.Preview:
                    return string.Format(SavePreviewFormatKey, key);
                case Enums.ApplicationEnvironmentType.Beta:
                    return string.Format(SaveBetaFormatKey, key);
                case Enums.ApplicationEnvironmentType.Production:
                    return string.Format(SaveFormatKey, key);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static string GetVersionKey(SaveModelCode saveModelCode)
        {
            return string.Format(SaveVersionFormatKey, saveModelCode);
        }

        private static string GetActualVersion(SaveModelCode saveModelCode)
        {
            var savedata = _saveVersions.Where(x => x.Code == saveModelCode).ToArray();
            if (savedata.Length != 1)
            {
                throw new NotSupportedException($"Code {saveModelCode} is not supported by LocalStorage!");
            }

            return savedata[0].Version;
        }
    }
}
