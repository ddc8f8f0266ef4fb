/*
 * Picks sprite names and sprites for tiles, roads, gold piles and destroyed towers. Most name
 * pickers choose a random entry from a configured array. Road names come from the biome's road
 * set, the road's shape and rotation, and a building-state prefix. Gold and tower sprites are
 * loaded by name through AssetBundleLoader.
 */
using System;
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Helpers;
using Bravator.Core.GameData.Models;
using UnityEngine;
using Core;
using SceneMain;

namespace Utils
{
    public static class ImageHelper
    {
        [Obsolete]
        public static string GetBasicSpriteName(BiomeCode biome)
            => GetBasicSpriteName(GameDataManager.Instance.Biomes[biome].BasicSpriteName);

        public static string GetBasicSpriteName(MissionSubBiome subBiome)
            => GetBasicSpriteName(subBiome.BasicSpriteNames);

        [Obsolete]
        public static string GetSettledSpriteName(BiomeCode biome)
            => GetNameInArray(GameDataManager.Instance.Biomes[biome].SettledSpriteName);

        public static string GetSettledSpriteName(MissionSubBiome subBiome)
            => GetNameInArray(subBiome.SettledSpriteNames);

        public static string GetDecorationSpriteName(BiomeCode biome)
            => GetNameInArray(GameDataManager.Instance.Biomes[biome].DecorationName);

        public static string GetNomadSpriteName()
            => GetNameInArray(UiConstants.NomadSpriteNames);

        /// <summary>
        /// Returns null for a null or empty array, otherwise a random element.
        /// </summary>
        private static string GetNameInArray(string[] sprites)
        {
            if (sprites == null || sprites.Length == 0) return null;
            var index = RandomHelper.TrueRnd.Next(0, sprites.Length);
            return sprites[index];
        }

        public static string GetRoadSpriteName(BiomeCode biome, Direction[] sides, Rotation rotation, BuildingState buildingState)
        {
            // Only one- or two-sided roads are handled; more sides throw.
            if (sides.Length > 2)
                throw new NotSupportedException("Дороги больше двух сторон пока НЕ поддерживаем!");
            var rotated = rotation.RotateDirections(sides);

            // The first rotated side sets the sprite rotation: Top gives 0, Right 270, Bottom 180,
            // and anything else 90.
            Rotation roadLinkRotation;
            if (rotated[0] == Direction.Top)
                roadLinkRotation = Rotation.Rotation0;
            else if (rotated[0] == Direction.Right)
                roadLinkRotation = Rotation.Rotation270;
            else if (rotated[0] == Direction.Bottom)
                roadLinkRotation = Rotation.Rotation180;
            else
                roadLinkRotation = Rotation.Rotation90;

            string roadSpriteName;

            // Takes the first road set whose key lists this biome.
            var roadSpriteNames = GameDataManager.Instance.Roads.ToList()
                .Find(x => x.Key.Any(y => y == biome)).Value;

            // One side is a dead end, opposite sides make a straight, and two adjacent sides make
            // a curve; for example, Top and Right gives a curve.
            if (sides.Length == 1)
            {
                roadSpriteName = roadSpriteNames.DeadEnd[roadLinkRotation];
            }
            else if ((sides.Contains(Direction.Top) && sides.Contains(Direction.Bottom)) ||
                     (sides.Contains(Direction.Right) && sides.Contains(Direction.Left)))
            {
                roadSpriteName = roadSpriteNames.Straight[roadLinkRotation];
            }
            else
            {
                roadSpriteName = roadSpriteNames.Curve[roadLinkRotation];
            }

            // Completed and destroyed roads get a prefixed name, the default state gets the plain
            // name, and any other state throws.
            switch (buildingState)
            {
                case BuildingState.COMPLETED:
                    return $"completed_{roadSpriteName}";
                case BuildingState.DESTROYED:
                    return $"destroyed_{roadSpriteName}";
                case BuildingState.Default:
                    return roadSpriteName;
                default:
                    throw new Exception($"Неизвестное состояние дороги {buildingState}");
            }
        }

        /// <summary>
        /// Maps the gold fill ratio to one of five pile sprites in 20% steps, each bound exclusive:
        /// 50 of 100 gold gives 0.5, which is above 0.4, so pile3; exactly 0.8 gives pile4.
        /// </summary>
        public static Sprite GoldStatusSprite(float currentGold)
        {
            int maxGold = Core.MissionEnvironment.GoldService.CurrentMaxGold;
            float percent = currentGold / maxGold;
            if (percent > 0.8f)
            {
                return AssetBundleLoader.GetSprite("pile5");
            }
            else if (percent > 0.6f)
            {
                return AssetBundleLoader.GetSprite("pile4");
            }
            else if (percent > 0.4f)
            {
                return AssetBundleLoader.GetSprite("pile3");
            }
            else if (percent > 0.2f)
            {
                return AssetBundleLoader.GetSprite("pile2");
            }
            else
            {
                return AssetBundleLoader.GetSprite("pile1");
            }
        }

        /// <summary>
        /// Integer Random.Range excludes its max, so this picks destr1 to destr4.
        /// </summary>
        public static Sprite GetDestroyedTowerImage()
            => AssetBundleLoader.GetSprite("destr" + UnityEngine.Random.Range(1, 5), optional: false);

        /// <summary>
        /// A roll below BasicEmptyTilePercent returns the first entry. Otherwise a random entry is
        /// picked, which can be the first again, so sprites[0] comes up more often than the others.
        /// </summary>
        private static string GetBasicSpriteName(string[] sprites)
        {
            var prop = RandomHelper.TrueRnd.Next(0, 100);
            return prop < GameDataManager.Instance.Settings.BasicEmptyTilePercent
                ? sprites[0]
                : GetNameInArray(sprites);
        }
    }
}
