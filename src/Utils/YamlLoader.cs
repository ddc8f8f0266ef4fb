/*
 * Loads game data from YAML files under StreamingAssets with YamlDotNet. LoadAll joins many files
 * into one YAML text and deserializes it into T. LoadFromDirectory deserializes a single file
 * named after an entity code and stamps that code on the result.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.Utils;
using UnityEngine;
using YamlDotNet.Serialization;

namespace Utils
{
    public class YamlLoader : IDataLoader
    {
        public static YamlLoader Instance;

        private const string FileExtensionYaml = ".yaml";

        T IDataLoader.LoadAll<T>(string dataDirectoryName)
        {
            return LoadAll<T>(dataDirectoryName);
        }

        private static T LoadAll<T>(string dataDirectoryName) where T : class, new()
        {
            // Each subdirectory named like a public property of T becomes a top-level key followed
            // by its files' text, and loose files in the root are appended last. For example, a
            // property Units and a folder Units give the line Units: and then every .yaml file
            // from that folder.
            var dataDirectory = new DirectoryInfo(Path.Combine(Application.streamingAssetsPath, dataDirectoryName));
            var info = dataDirectory.GetDirectories();
            var gameDataString = new StringBuilder();
            foreach (var subDirectoryInfo in info)
            {
                if (HasProperty(typeof(T), subDirectoryInfo.Name))
                {
                    gameDataString.AppendLine(subDirectoryInfo.Name + ":");
                    LoadYamlFromFiles(subDirectoryInfo, gameDataString);
                }
            }

            LoadYamlFromFiles(dataDirectory, gameDataString);


            var deserializer = new DeserializerBuilder().Build();
            var gameData = deserializer.Deserialize<T>(gameDataString.ToString());

            return gameData;
        }

        public T LoadFromDirectory<T>(string entityCode, string directoryName) where T : class, IModel, new()
        {
            var dataDirectory = new DirectoryInfo(Path.Combine(Application.streamingAssetsPath, directoryName));
            var info = dataDirectory.GetFiles();
            var mapFileName = entityCode + FileExtensionYaml;
            var fileInfo = info.FirstOrDefault(x => x.Name == mapFileName);
            if (fileInfo == null)
            {
                // Thrown when no file in that directory is named exactly code plus .yaml;
                // subdirectories are not searched.
                throw new FileNotFoundException("Can't load map " + entityCode);
            }

            var gameDataString = File.ReadAllText(fileInfo.FullName);

            var deserializer = new DeserializerBuilder().Build();
            var gameData = deserializer.Deserialize<T>(gameDataString);
            // Set after deserialization, so it overrides any Code value in the file.
            gameData.Code = entityCode;

            return gameData;
        }

        private static void LoadYamlFromFiles(DirectoryInfo info, StringBuilder gameDataString)
        {
            var files = info.GetFiles();
            // A directory with no files at all only logs an error, and loading continues.
            if (!files.Any())
            {
                Debug.LogError("Cannot load game data!");
            }

            foreach (var fileInfo in files)
            {
                if (fileInfo.Extension == FileExtensionYaml)
                {
                    // Every --- sequence is removed so the appended files read as one document;
                    // only files whose extension is exactly .yaml are used.
                    gameDataString.AppendLine(File.ReadAllText(fileInfo.FullName).Replace("---", ""));
                }
            }
        }

        private static bool HasProperty(System.Type obj, string propertyName)
        {
            // Type.GetProperty matches a public property by its exact, case-sensitive name.
            return obj.GetProperty(propertyName) != null;
        }
    }
}
