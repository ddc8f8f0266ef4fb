/*
 * Manages circle platform prefabs on the map, pooled by grid point, plus a separate pool of relic
 * platform images. The same point-keyed pool holds both drafts and constructed platforms: a
 * BorealCircleAdded message turns the platform at that point into a constructed one, and the draft
 * hide call never removes a constructed platform. The messenger registration made in the
 * constructor is removed when the entity is disposed.
 */
namespace SceneMain
{
    using System.Collections.Generic;
    using Containers;
    using Bravator.Core.Common;
    using Bravator.Core.Domain;
    using Bravator.Core.Domain.EventArguments;
    using Bravator.Core.Domain.Extensions;
    using Bravator.Core.Domain.Messengers;
    using Bravator.Core.GameData;
    using Bravator.Core.GameData.Enums;
    using Prefabs;
    using UnityEngine;

    public class CirclePlatformController : BaseEntity, IConsumer<CirclePlatformAddedEventArgs, MissionEvent>
    {
        #region Properties

        /// <summary>
        /// Live view of the active pool entries, drafts included, keyed by grid point.
        /// </summary>
        public Dictionary<Point, CirclePlatformPrefab> Circles => this._circlePlatformPrefabsContainer.ActiveItems;

        #endregion

        private const string RelicPlatformImageName = "stand_inactive";
        private readonly EntityPrefabContainerWithId<CirclePlatformPrefab, Point> _circlePlatformPrefabsContainer;
        private readonly ObjectContainer<TileImagePrefab> _relicPlatformTileImagePrefabsContainer;

        /// <summary>
        /// Local offset for the relic image, 0.37 units below the platform's origin.
        /// </summary>
        private readonly Vector3 _relicPlatformImageLocalPosition = new Vector3(0f, -0.37f, 0f);

        public CirclePlatformController()
        {
            this._circlePlatformPrefabsContainer = new EntityPrefabContainerWithId<CirclePlatformPrefab, Point>(
                () => GameObjectFactory.Instance.InstantiateObject(GameObjectFactory.Instance.CirclePlatformPrefab),
                null);

            this._relicPlatformTileImagePrefabsContainer = new ObjectContainer<TileImagePrefab>(
                () => GameObjectFactory.Instance.InstantiateObject(GameObjectFactory.Instance.TileImagePrefab),
                null);

            Core.MissionEnvironment.MissionMessenger.Register(MissionEvent.BorealCircleAdded, this);
        }

        public void Consume(CirclePlatformAddedEventArgs eventArgs)
        {
            var position = eventArgs.CirclePlatform.Location;
            Vector2 mapPosition = Utils.Map2DHelper.ConvertToMapPoint(position);
            // ActivateOrGetItem reuses an entry already active at this point, such as a draft, so
            // construction turns it into a constructed platform in place.
            this._circlePlatformPrefabsContainer.ActivateOrGetItem(position, mapPosition)
                .InitConstructed(eventArgs.CirclePlatform);
        }

        public void ShowBorealCircleDraft(Point location, bool isTransparentDraft)
        {
            Vector2 mapPosition = Utils.Map2DHelper.ConvertToMapPoint(location);
            CirclePlatformPrefab borealCircle = this._circlePlatformPrefabsContainer.ActivateOrGetItem(location, mapPosition);
            borealCircle.InitDraft(isTransparentDraft);
        }

        public void HideBorealCircleDraft(Point location)
        {
            // Nothing happens when no platform is active at the point or the active one is
            // constructed; only drafts are deactivated.
            if (!this._circlePlatformPrefabsContainer.TryGetActiveItem(location, out var circlePlatform) || circlePlatform.IsConstructed)
            {
                return;
            }

            this._circlePlatformPrefabsContainer.TryDeactivateItem(location, out _);
        }

        /// <summary>
        /// Activates image prefab for platform showing category relic.
        /// </summary>
        public TileImagePrefab ActivateRelicPlatformTileImagePrefab()
        {
            var tileImagePrefab = this._relicPlatformTileImagePrefabsContainer.ActivateItem();
            // Every activation reinitialises the pooled image with RelicPlatformImageName, a white
            // tint, the "Road" argument and the fixed local offset.
            tileImagePrefab.Init(RelicPlatformImageName, Color.white, "Road", this._relicPlatformImageLocalPosition);

            return tileImagePrefab;
        }

        /// <summary>
        /// Deactivates image prefab for platform showing category relic.
        /// </summary>
        public void DeactivateRelicPlatformTileImagePrefab(TileImagePrefab tileImagePrefab)
        {
            this._relicPlatformTileImagePrefabsContainer.DeactivateItem(tileImagePrefab);
        }

        /// <inheritdoc/>
        protected override void Disposed()
        {
            base.Disposed();

            // The messenger may already be gone at teardown, so the registration is only removed
            // while it still exists.
            if (Core.MissionEnvironment.MissionMessenger != null)
            {
                Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.BorealCircleAdded, this);
            }
        }
    }
}
