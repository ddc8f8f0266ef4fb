/*
 * Keeps monster views in the monster container in step with the mission's monsters. On
 * construction it creates a view for each unit already in every wonder's monster camp and
 * subscribes to unit spawns, adding a view for each newly spawned monster. When the UI messenger
 * reports a disposed monster prefab, it removes the matching 3D or mirror item. It reads
 * MainController.Instance.MonsterContainer, so that instance must exist before construction, and
 * its subscriptions are released in Disposed.
 */
using System;
using System.Collections.Generic;
using Core;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Units.Monster;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Messengers;

namespace SceneMain
{
    public class MonsterController : BaseEntity, IConsumer<PrefabDisposedEventArgs, UiEvent>
    {
        public MonsterController()
        {
            UiMessenger.Instance.Register<PrefabDisposedEventArgs>(UiEvent.PrefabDisposed, this);
            MissionEnvironment.MissionMessenger.OnUnitSpawned += OnUnitSpawned;

            // Camp units already present at construction get their views here; monsters that
            // arrive later come through OnUnitSpawned.
            foreach (var wonder in MissionEnvironment.WonderService.Wonders)
            {
                if (wonder is not IWonderWithMonsterCamp wonderWithCamp)
                {
                    continue;
                }
                foreach (var unit in wonderWithCamp.Camp.Units)
                {
                    MainController.Instance.MonsterContainer
                        .CreateAndInit(unit, unit.Position.ToVector3());
                }
            }
        }

        private void OnUnitSpawned(IUnit unit)
        {
            // The spawn event fires for every unit type; only units whose data type is Monster get
            // a monster view.
            if (unit.Data.UnitType != UnitType.Monster)
            {
                return;
            }
            MainController.Instance.MonsterContainer
                .CreateAndInit(unit, unit.Position.ToVector3());
            
            UiMessenger.Instance.ResetCache();
        }

        public void Consume(PrefabDisposedEventArgs eventArgs)
        {
            var type = eventArgs.Type;
            // The Id selects the container item to drop; prefab types other than Monster3d and
            // Monster2d are ignored.
            if (type == Enums.EntityPrefabType.Monster3d)
            {
                MainController.Instance.MonsterContainer.Remove3DItem(eventArgs.Id);
            }
            else if (type == Enums.EntityPrefabType.Monster2d)
            {
                MainController.Instance.MonsterContainer.RemoveMirrorItem(eventArgs.Id);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();
            // The null-conditional lets disposal run even when the UI messenger instance is
            // already gone.
            UiMessenger.Instance?.Remove(UiEvent.PrefabDisposed, this);
            // The spawn handler is removed only while the mission is active; after
            // MissionEnvironment has ended, the mission messenger is not touched.
            if (MissionEnvironment.IsActive)
            {
                MissionEnvironment.MissionMessenger.OnUnitSpawned -= OnUnitSpawned;
            }
        }
    }
}
