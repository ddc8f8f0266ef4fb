/*
 * Pools RuneIndicator instances in two lists. GetIndicator moves one indicator from the free list
 * to the employed list, or instantiates a scaled one when none is free, and Clear resets every
 * employed indicator and moves it back to the free list. The castle and building-castle draw
 * methods place one indicator per rune slot along a hexagonal spiral around a map point. Slots
 * that have a perk show its code, and the rest show an empty view. Drawing only adds employed
 * indicators, so Clear has to come before a redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using UnityEngine;
using Utils;
using Math = System.Math;
using Random = System.Random;

namespace SceneMain.Prefabs
{
    /// <summary>
    /// Draws castle/building rune slots in hex rings around a base tile center.
    /// </summary>
    public class RuneRenderer : MonoBehaviour
    {
        private readonly List<RuneIndicator> _freeIndicators = new List<RuneIndicator>();
        private readonly List<RuneIndicator> _employedIndicators = new List<RuneIndicator>();
        
        [SerializeField] private RuneIndicator _runeIndicator;
        [SerializeField] private Transform _runeIndicatorContainer;

        public void Clear()
        {
            foreach (var indicator in _employedIndicators)
            {
                // Indicators are reset and kept, not destroyed, so later draws can reuse them.
                indicator.Clear();
                _freeIndicators.Add(indicator);
            }
            _employedIndicators.Clear();
        }

        public void DrawCastleRune(Castle castle)
        {
            // A slot count below one draws nothing.
            if (castle.RuneSlotCount < 1)
                return;
            
            DrawRunes(castle.RunePerks, castle.RuneSlotCount, Map2DHelper.ConvertToMapPoint(castle.CentralPosition));
        }

        public void DrawBuildingCastleRune(BuildingCastle buildingCastle)
        {
            if (buildingCastle.RuneSlotCount < 1)
                return;
            
            DrawRunes(buildingCastle.RunePerks, buildingCastle.RuneSlotCount,
                Map2DHelper.ConvertToMapPoint(buildingCastle.Location));
        }

        private void DrawRunes(List<Perk> perks, int slotCount, Vector3 pos)
        {
            for (var i = 0; i < slotCount; i++)
            {
                var pad = GetIndicator();
                pad.transform.position = GetHexPosition(i, pos);

                // Perks fill slots in order from slot 0, and slots beyond the perk count get an
                // empty view.
                if (perks.Any() && perks.Count > i)
                {
                    var perk = perks[i];
                    pad.UpdateView(perk.Code);
                }
                else
                {
                    pad.UpdateView();
                }
            }
        }

        private RuneIndicator GetIndicator()
        {
            if (_freeIndicators.Count > 0)
            {
                var firstFree = _freeIndicators.First();
                _freeIndicators.Remove(firstFree);
                _employedIndicators.Add(firstFree);
                return firstFree;
            }

            var newInstance = Instantiate(_runeIndicator, _runeIndicatorContainer);
            // The scale setting is applied only when an indicator is created, so reused indicators
            // keep the size they were given then.
            newInstance.transform.localScale = Vector3.one * GameDataManager.Instance.Settings.CastleRuneSlotSize;
            _employedIndicators.Add(newInstance);
            return newInstance;
        }

        private Vector3 GetHexPosition(int index, Vector3 startPos)
        {
            if (index == 0)
                return startPos;
            
            // Index 0 is the center, and ring r holds indices 3r(r-1)+1 through 3r(r+1). Rounding
            // the square root of index/3 gives that ring: index 7 gives round(1.53)=2, and index 6
            // gives round(1.41)=1.
            var r = (int)Math.Round(Math.Sqrt((double)index / 3));
            
            var m = 3 * r * (r - 1) + 1;
            // S is the side of the hexagon the index lies on, and T is its step along that side;
            // for index 7, m=7, so S=0 and T=0.
            var S = (index - m) / r;
            var T = (index - m) % r;

            // Worked cases: index 1 gives (1, 0), and index 7 gives x=2·cos(−60°)+cos(60°)=1.5 and
            // y=1.732−0.866=0.866. Neighbouring cells are one unit apart before hexSpacing scales
            // them.
            var x = r * Math.Cos((S - 1) * Math.PI / 3) + (T + 1) * Math.Cos((S + 1) * Math.PI / 3);
            
            var y = -r * Math.Sin((S - 1) * Math.PI / 3) - (T + 1) * Math.Sin((S + 1) * Math.PI / 3);
            var hexSpacing = GameDataManager.Instance.Settings.CastleRuneSlotHexSize;
            return startPos + new Vector3((float)x * hexSpacing, (float)y * hexSpacing);
        }
    }
}
