/*
 * Mage bravator. While LockTile is set, each OnUpdate runs a cast timer in game time. When the
 * timer drops below zero, the mage adds the model's cast card to the draw deck at its location, if
 * a code is set, and restarts the timer from CastTimeSec. The timer starts at 0, so the first cast
 * comes on the tick after the first decrement. UpdateTarget stores the nearest tile that allows
 * topping, is not locked and has no camp. OnDisable unlocks the stored tile and forgets it.
 */
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.Helpers;
using UnityEngine;


namespace SceneMain.Prefabs.Units
{
    public class BravatorMage : BaseBravatorPrefab
    {
        private BaseUnit _unit;

        private Tile _lockedTile = null;

        private float _currentCastTime;

        private BaseUnit Unit => _unit;

        public bool LockTile = false;

        public override void Init<T>(IUnit unit, T unitMirror)
        {
            base.Init(unit, unitMirror);

            // Keeps the base Unit as BaseUnit, or null if it is another type.
            _unit = base.Unit as BaseUnit;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        private void OnCasting()
        {
            UnitMirror.Cast(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (LockTile)
            {
                if (_currentCastTime < 0)
                {
                    var m = (BravatorModel)Model;
                    // An empty or null card code skips the card, but the timer still resets.
                    if (m.CastCardCode != null && m.CastCardCode != "")
                    {
                        Core.MissionEnvironment.PlayerDeckService.AddCardToDrawDeck(m.CastCardCode, destroyUnit: false, point: Unit.Location);
                    }
                    _currentCastTime = m.CastTimeSec;
                }
                else
                {
                    // Scaled by GameSpeed, so a paused game freezes the timer. For example, with
                    // CastTimeSec 3 at speed 1, a card comes roughly every 3 seconds.
                    _currentCastTime -= Time.deltaTime * MainController.Instance.GameSpeed;
                }
            }
        }

        private void UpdateTarget()
        {
            // Inactive mages, or mages already locking a tile, keep their current tile.
            if (!gameObject.activeSelf || LockTile) return;

            var l = Core.MissionEnvironment.MissionDataManager.Tiles;
            var unblockedsTile = new System.Collections.Generic.List<Point>();

            foreach (var tile in l)
            {
                if (tile.Value.ToppingAllowed && !tile.Value.IsLocked && !(Core.MissionEnvironment.WarriorService.CampExists(tile.Key)))
                {
                    unblockedsTile.Add(tile.Key);
                }
            }

            if (unblockedsTile.Count != 0)
            {
                // Tiles are ranked by distance from the mage to each tile's map point; every
                // candidate is already unlocked, so the nearest is taken.
                var unblockedTileResult = unblockedsTile.OrderBy(x => Vector3.Distance(transform.position,
                    x.ConvertToMapPoint())).FirstOrDefault(x => !l[x].IsLocked);

                _lockedTile = l[unblockedTileResult];
            }
        }

        public void OnDisable()
        {
            if (_lockedTile != null)
            {
                _lockedTile.IsLocked = false;
            }
            _lockedTile = null;
        }
    }
}
