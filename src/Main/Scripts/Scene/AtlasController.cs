/*
 * Loads the mission sub-biome's ground, units, sky and tile sprite atlases, plus a shared road
 * atlas, once at construction. It then maps a sorting layer name to the atlas that holds that
 * layer's sprites.
 */
using System;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Helpers;
using UnityEngine;
using UnityEngine.U2D;

// Контроллер, хранящий атласы
namespace SceneMain
{
    public class AtlasController
    {
        private readonly SpriteAtlas _groundAtlas;
        private readonly SpriteAtlas _unitsAtlas;
        private readonly SpriteAtlas _skyAtlas;
        private readonly SpriteAtlas _tileAtlas;
        private readonly SpriteAtlas _roadAtlas;
        /// <summary>
        /// Resolved once, when the type is first used; GetAtlas compares every other layer's value
        /// against it.
        /// </summary>
        private static readonly int _unitsLayerIndex = SortingLayer.GetLayerValueFromName("Units");
        
        public AtlasController()
        {
            var subBiome = Core.MissionEnvironment.MissionDataManager.Mission.SubBiome;
            
            _groundAtlas = LoadAtlas(subBiome.DirtAtlas);
            _unitsAtlas = LoadAtlas(subBiome.UnitsAtlas);
            _skyAtlas = LoadAtlas(subBiome.SkyAtlas);
            _tileAtlas = LoadAtlas(subBiome.TileAtlas);
            _roadAtlas = LoadAtlas("Roads");
        }

        private static SpriteAtlas LoadAtlas(string atlasName)
        {
            var atlas = Resources.Load<SpriteAtlas>(atlasName);

            // Resources.Load returns null for a missing asset, so a bad atlas name makes
            // construction fail here rather than during later sprite lookups.
            if (atlas == null)
            {
                throw new Exception($"Atlas {atlasName} not found!");
            }

            return atlas;
        }

        public SpriteAtlas GetAtlas(string layerName)
        {
            // These two names are matched before any sorting layer lookup, so they never reach the
            // units, sky and ground split below.
            if (layerName == "Tile Body")
                return _tileAtlas;

            if (layerName == "Road")
                return _roadAtlas;
            
            var layerIndex = SortingLayer.GetLayerValueFromName(layerName);

            if (layerIndex == _unitsLayerIndex) return _unitsAtlas;

            // Reached only when the value differs from Units. A layer ordered above Units, for
            // example value 5 against Units at 3, gets the sky atlas; a lower one gets the ground
            // atlas.
            if (layerIndex >= _unitsLayerIndex) return _skyAtlas;

            return _groundAtlas;
        }
    }
}
