/*
 * Draws fog of war as full or faint masks per map point, kept in two containers keyed by point.
 * InitFog, run on mission init, covers a box two points wider than the map on each side: unfogged
 * points get no mask, points within SemiFoggedDistance of an unfogged point get faint fog, and the
 * rest get full fog. Unfog and fog events then redraw only the affected point and its neighbours.
 * Both events are ignored until InitFog has run.
 */
using System.Linq;
using Bravator.Core;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Enums;
using SceneMain.Components;
using SceneMain.Containers;
using UnityEngine;
using Utils;

namespace SceneMain
{
    public partial class FogController : MissionMonoBehaviour,
        IOnMissionInitConsumer,
        IConsumer<LocationUnfoggedEventArgs>
    {
        public static FogController Instance { get; private set; }
        
        /// <summary>
        /// Set only at the end of InitFog. Events that arrive earlier are dropped, because InitFog
        /// reads the current unfogged set anyway.
        /// </summary>
        private bool _isFogInitialized;

        // Расстояние от разведанной зоны, на котором клетки считаются «полутуманными».
        public const int SemiFoggedDistance = 1;
        
        // Контейнер тумана войны
        private GameObjectContainerWithId<Point> _fullFogContainer;
        /// <summary>
        /// Holds the faint masks, keyed by point. A point should have a mask in only one of the two
        /// containers; handlers deactivate one before activating the other.
        /// </summary>
        private GameObjectContainerWithId<Point> _faintFogContainer;

        // Префабы «полного» и когда рядом есть разведанное, «полупрозрачного» тумана
        [SerializeField] private GameObject _fullFogPrefab;
        [SerializeField] private GameObject _faintFogPrefab;
        
        public override void Awake()
        {
            Instance = this;
            
            var holderTransform = transform;
            // Both containers place their masks under this object's transform.
            _fullFogContainer = new GameObjectContainerWithId<Point>(holderTransform);
            _faintFogContainer = new GameObjectContainerWithId<Point>(holderTransform);
            
            Core.MissionEnvironment.MissionMessenger.OnLocationFogged += OnLocationFogged;
            Core.MissionEnvironment.MissionMessenger.LocationUnfoggedEventHandler.Register(this);
            
            base.Awake();
        }
        
        public void OnMissionInit()
        {
            InitFog(Core.MissionEnvironment.FogService.UnfoggedLocations);
        }
        
        /// <summary>
        /// Clears both masks at the unfogged point, then turns any full fog within the radius into
        /// faint fog. Neighbours that had faint fog or no mask are left as they were.
        /// </summary>
        public void Consume(LocationUnfoggedEventArgs eventArgs)
        {
            if (!_isFogInitialized)
            {
                return;
            }

            var location = eventArgs.Location;
            
            _faintFogContainer.TryDeactivateItem(location);
            _fullFogContainer.TryDeactivateItem(location);
            
            // Заслоняем близлежащие точки туманом "рядом с зоной разведки".
            var fogCircle = location.GetCircleRange(SemiFoggedDistance);
            
            foreach (var p in fogCircle)
            {
                if (_fullFogContainer.TryDeactivateItem(p))
                {
                    AddFaintFog(p);
                }
            }
        }

        private void OnLocationFogged(Point location)
        {
            if (!_isFogInitialized)
            {
                return;
            }

            var fogService = Core.MissionEnvironment.FogService;
            // Each point in range that FogService reports as fog is redrawn from scratch, as full
            // or faint according to PointIsFullFog. Points in range that are not fog keep their
            // current state.
            foreach (var p in location.GetCircleRange(SemiFoggedDistance).Where(fogService.PointIsFog))
            {
                _faintFogContainer.TryDeactivateItem(p);
                _fullFogContainer.TryDeactivateItem(p);
                if (fogService.PointIsFullFog(p))
                {
                    AddFullFog(p);
                }
                else
                {
                    AddFaintFog(p);
                }
            }
        }

        private void InitFog(System.Collections.Generic.HashSet<Point> unfoggedLocations)
        {
            var mapModel = Core.MissionEnvironment.MissionDataManager.Mission.Map;
            
            // Затеняем все точки карты, кроме разведанных.
            // +2 - потому что ещё добавляем тумана рядом, чтоб не было видно обрезания игрового поля
            int left = - mapModel.XLength - 2;
            int down = - mapModel.YLength - 2;
            int right = mapModel.XLength + 1 + 2;
            int up = mapModel.YLength + 1 + 2;
        
            for (var i = left; i < right; i++)
            {
                for (var j = down; j < up; j++)
                {
                    var p = new Point(i, j);
                    if (unfoggedLocations.Contains(p))
                    {
                        continue;
                    }

                    // Затеняем расстояние "рядом с зоной разведки"
                    var circle = p.GetCircleRange(SemiFoggedDistance);
                    // One unfogged neighbour within the radius is enough for faint fog.
                    if (circle.Any(unfoggedLocations.Contains))
                    {
                        AddFaintFog(p);
                    }
                    // В противном случае затеняем полностью
                    else
                    {
                        AddFullFog(p);
                    }
                }
            }
        
            _isFogInitialized = true;
        }

        private void AddFullFog(Point location)
        {
            // The position is set on every activation, not only when a mask is first created.
            var fogMask = _fullFogContainer.ActivateItem(location, () => Instantiate(_fullFogPrefab));
            
            fogMask.transform.localPosition = Map2DHelper.ConvertToMapPoint(location);
        }

        private void AddFaintFog(Point location)
        {
            var fogMask = _faintFogContainer.ActivateItem(location, () => Instantiate(_faintFogPrefab));
            
            fogMask.transform.localPosition = Map2DHelper.ConvertToMapPoint(location);
        }
        
        /// <summary>
        /// Toggles the visibility of the whole fog object. Container contents are not changed.
        /// </summary>
        public void ShowHide()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
