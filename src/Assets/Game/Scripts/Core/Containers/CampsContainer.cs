/*
 * Keeps the scene's camp prefabs in step with mission events. When MissionMessenger reports a camp
 * added, a prefab is created under the camp's id through BaseEntityContainer; when it reports a
 * camp removed, the prefab with that id is removed. It also builds placement drafts from card data
 * and can rebuild a single camp's prefab.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using SceneMain.HelpersBase;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using UnityEngine;
using Utils;
using static Core.MissionEnvironment;

namespace SceneMain.Containers
{
    public class CampsContainer : BaseEntityContainer<CampPrefabBase>
    {
        public readonly LocalSelectObserver<int, CampPrefabBase> LocalSelectObserver = new LocalSelectObserver<int, CampPrefabBase>();

        public CampDraftPrefab CampDraftPrefab;

        private void OnEnable()
        {
            MissionMessenger.OnCampAdded += OnCampAdded;
            MissionMessenger.OnCampRemoved += OnCampRemoved;
        }

        private void OnDisable()
        {
            // Skips unsubscribing when MissionMessenger is null, so disabling never dereferences
            // it.
            if (MissionMessenger != null)
            {
                MissionMessenger.OnCampAdded -= OnCampAdded;
                MissionMessenger.OnCampRemoved -= OnCampRemoved;
            }
        }

        private void OnCampAdded(object sender, CampAddedEventArgs eventArgs)
        {
            // Only warrior camps get a prefab, and other camp kinds are ignored here, yet
            // OnCampRemoved still removes by id for any camp.
            if (eventArgs.Camp is IWarriorCamp warriorCamp)
            {
                CampPrefabBase campPrefab = CreateItem(warriorCamp);
                campPrefab.Init(warriorCamp);
            }
        }

        private void OnCampRemoved(object sender, CampRemovedEventArgs eventArgs)
        {
            RemoveItem(eventArgs.Camp.Id);
        }

        public CampDraftPrefab CreateAndInitDraft(ICardData cardData, Point location)
        {
            Vector2 position = location.ConvertToMapPoint();
            CampDraftPrefab draft = Instantiate(CampDraftPrefab, position, Quaternion.identity);
            // worldPositionStays false keeps the instantiated position as the local position under
            // Container.
            draft.transform.SetParent(Container, false);
            draft.Init(cardData);
            return draft;
        }
        
        public void CreateAndReplace(IWarriorCamp camp)
        {
            // Removal comes first, so the old prefab no longer holds the camp's id when the new
            // one is created under it.
            RemoveItem(camp.Id);
            CreateItem(camp).Init(camp);
        }

        private CampPrefabBase CreateItem(IWarriorCamp camp)
        {
            // Converts the camp's Location with ConvertToMapPoint, then passes prefab, id and
            // position to the base CreateItem.
            Vector2 position = camp.Location.ConvertToMapPoint();
            return CreateItem(camp.Prefab, camp.Id, position);
        }
    }
}
