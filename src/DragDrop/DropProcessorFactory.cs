/*
 * Picks the drop processor that handles releasing a dragged mission card over the board.
 * GetSuitableTargetDropProcessor runs a fixed sequence of checks that share two ref slots. The
 * first processor whose CanDrop succeeds fills the suitable slot, and every later check then
 * returns at once. Processors that can only hover are kept as a fallback. Target checks build one
 * processor per raycast hit whose transform or parent carries the matching drop-object interface,
 * using the small Create methods as factories; the last two checks use no hit and only accept
 * cards that are played without a target.
 */
using JetBrains.Annotations;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using SceneMain.DragDrop.DropProcessors;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using System;
using UnityEngine;

namespace SceneMain.DragDrop
{
    public static class DropProcessorFactory
    {
        /// <summary>
        /// Returns the suitable processor if any check found one, otherwise the last hover-only
        /// processor recorded, otherwise null. Example: a tile card over hits [A, B], where A only
        /// allows hovering and B accepts the tile, gives B's AddTileDropProcessor; without B, A's
        /// hover-only processor would be returned instead.
        /// </summary>
        public static IDropProcessor GetSuitableTargetDropProcessor(RaycastHit2D[] hits, [NotNull] MissionCard missionCard)
        {
            IDropProcessor suitableProcessor = null;
            IDropProcessor hoverableProcessor = null;

            // The order of these calls sets priority: when several processor kinds could accept
            // the same card, the earliest check wins, because each later one sees a filled
            // suitable slot and returns without looking at the hits.
            Check<AddRuneDropProcessor, IAddRuneDropObject>(hits, missionCard, ref suitableProcessor, ref hoverableProcessor, CreateAddRuneDropProcessor);
            Check<AddTileDropProcessor, IAddTileDropObject>(hits, missionCard, ref suitableProcessor, ref hoverableProcessor, CreateAddTileDropProcessor);
            Check<SpawnUnitsDropProcessor, ISpawnUnitsDropObject>(hits, missionCard, ref suitableProcessor, ref hoverableProcessor, CreateSpawnUnitsDropProcessor);
            Check<SpawnBuildingDropProcessor, ISpawnBuildingDropObject>(hits, missionCard, ref suitableProcessor, ref hoverableProcessor, CreateSpawnBuildingDropProcessor);
            Check<SpawnCampDropProcessor, ISpawnCampDropObject>(hits, missionCard, ref suitableProcessor, ref hoverableProcessor, CreateSpawnCampDropProcessor);
            Check<ReplaceAllTowersDropProcessor, IReplaceAllTowersDropObject>(hits, missionCard, ref suitableProcessor, ref hoverableProcessor, CreateReplaceAllTowersDropProcessor);
            Check<ReplaceTowerDropProcessor, IReplaceTowerDropObject>(hits, missionCard, ref suitableProcessor, ref hoverableProcessor, CreateReplaceTowerDropProcessor);
            Check<CastTargetSpellDropProcessor, ICastTargetSpellDropObject>(hits, missionCard, ref suitableProcessor, ref hoverableProcessor, CreateCastTargetSpellDropProcessor);
            Check<TradeCardDropProcessor, ITradeCardDropObject>(hits, missionCard, ref suitableProcessor, ref hoverableProcessor, CreateTradeCardDropProcessor);
            // These two ignore the hits, never touch the hover slot, and run their own checks only
            // when no target processor accepted the drop.
            CheckCastSpellDropProcessor(missionCard, ref suitableProcessor);
            CheckAdviserDropProcessor(missionCard, ref suitableProcessor);

            return suitableProcessor ?? hoverableProcessor;
        }


        /// <summary>
        /// Each Create method only adapts a processor constructor to the Func&lt;T1, MissionCard,
        /// int, T&gt; shape that Check expects, reordering the arguments to match the constructor.
        /// </summary>
        private static AddRuneDropProcessor CreateAddRuneDropProcessor(IAddRuneDropObject dropObject, MissionCard missionCard, int hitId)
        {
            return new AddRuneDropProcessor(missionCard, dropObject, hitId);
        }

        private static AddTileDropProcessor CreateAddTileDropProcessor(IAddTileDropObject dropObject, MissionCard missionCard, int hitId)
        {
            return new AddTileDropProcessor(missionCard, dropObject, hitId);
        }

        private static SpawnUnitsDropProcessor CreateSpawnUnitsDropProcessor(ISpawnUnitsDropObject dropObject, MissionCard missionCard, int hitId)
        {
            return new SpawnUnitsDropProcessor(missionCard, dropObject, hitId);
        }

        private static SpawnBuildingDropProcessor CreateSpawnBuildingDropProcessor(ISpawnBuildingDropObject dropObject, MissionCard missionCard, int hitId)
        {
            return new SpawnBuildingDropProcessor(missionCard, dropObject, hitId);
        }

        private static SpawnCampDropProcessor CreateSpawnCampDropProcessor(ISpawnCampDropObject dropObject, MissionCard missionCard, int hitId)
        {
            return new SpawnCampDropProcessor(missionCard, dropObject, hitId);
        }

        private static ReplaceAllTowersDropProcessor CreateReplaceAllTowersDropProcessor(IReplaceAllTowersDropObject dropObject, MissionCard missionCard, int hitId)
        {
            return new ReplaceAllTowersDropProcessor(missionCard, dropObject, hitId);
        }

        private static ReplaceTowerDropProcessor CreateReplaceTowerDropProcessor(IReplaceTowerDropObject dropObject, MissionCard missionCard, int hitId)
        {
            return new ReplaceTowerDropProcessor(missionCard, dropObject, hitId);
        }

        private static CastTargetSpellDropProcessor CreateCastTargetSpellDropProcessor(ICastTargetSpellDropObject dropObject, MissionCard missionCard, int hitId)
        {
            return new CastTargetSpellDropProcessor(missionCard, dropObject, hitId);
        }

        private static TradeCardDropProcessor CreateTradeCardDropProcessor(ITradeCardDropObject dropObject, MissionCard missionCard, int hitId)
        {
            return new TradeCardDropProcessor(missionCard, dropObject, hitId);
        }

        /// <summary>
        /// Scans the hits in array order for one kind of drop object: T1 is the interface looked up
        /// on the hit, and T is the processor built for it. It stops at the first hit whose
        /// processor can drop. A processor that can only hover overwrites the hover slot, so across
        /// all hits and all checks the last such processor found is the one kept.
        /// </summary>
        private static void Check<T, T1>(RaycastHit2D[] hits, MissionCard missionCard, ref IDropProcessor suitableProcessor, ref IDropProcessor hoverableProcessor, Func<T1, MissionCard, int, T> creator)
            where T : IDropProcessor
            where T1 : IEntityPrefab
        {
            // A processor from an earlier check already accepts the drop, so this kind is not
            // considered at all.
            if (suitableProcessor != null)
            {
                return;
            }

            foreach (RaycastHit2D hit in hits)
            {
                if (hit.transform == null)
                {
                    continue;
                }

                // GetComponentInParent searches the hit transform and then its ancestors, so a
                // collider on a child object still resolves to its drop object; hits without such
                // a component are skipped.
                if (!(hit.transform.GetComponentInParent<T1>() is { } prefab))
                {
                    continue;
                }

                // A processor is built for every matching hit before it is known whether it
                // applies. Its HitId is the instance ID of the hit transform, not of the component
                // found on a parent.
                T processor = creator(prefab, missionCard, hit.transform.GetInstanceID());
                if (processor.CanDrop())
                {
                    suitableProcessor = processor;
                    return;
                }

                if (processor.CanHover())
                {
                    hoverableProcessor = processor;
                }
            }
        }

        /// <summary>
        /// Calling CanDrop here can change the cursor for spell cards as a side effect; this
        /// happens only when no earlier check succeeded.
        /// </summary>
        private static void CheckCastSpellDropProcessor([NotNull] MissionCard missionCard, ref IDropProcessor suitableProcessor)
        {
            if (suitableProcessor != null)
            {
                return;
            }

            CastSpellDropProcessor processor = new CastSpellDropProcessor(missionCard);
            if (processor.CanDrop())
            {
                suitableProcessor = processor;
            }
        }

        /// <summary>
        /// Like the spell check, this can switch the cursor through CanDrop, and it only runs when
        /// nothing before it accepted the drop.
        /// </summary>
        private static void CheckAdviserDropProcessor([NotNull] MissionCard missionCard, ref IDropProcessor suitableProcessor)
        {
            if (suitableProcessor != null)
            {
                return;
            }

            AdviserDropProcessor processor = new AdviserDropProcessor(missionCard);
            if (processor.CanDrop())
            {
                suitableProcessor = processor;
            }
        }
    }
}
