/*
 * Drives an obstacle object from a relic building's state. The obstacle is moved to the relic's
 * position when the relic is activated or disactivated, and deactivated in MoveTransform mode when
 * looted. Any other state throws. The state handler is removed in OnDestroy.
 */
using System;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.Relics;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs._3D
{
    public class RelicObstacleComponent : MonoBehaviour
    {
        private RelicBuilding _relicBuilding;
        private GameObject _obstacle;

        public void Init(GameObject obstacle, RelicBuilding relicBuilding)
        {
            // The controlled object is the parent of the one passed in, so the whole parent moves.
            _obstacle = obstacle.transform.parent.gameObject;
            _relicBuilding = relicBuilding;

            _relicBuilding.OnStateChanged += OnRelicBuildingStateChanged;
        }

        private void OnRelicBuildingStateChanged()
        {
            switch (_relicBuilding.State)
            {
                case RelicBuildingState.Activated:
                    UpdatePosition();
                    break;
                case RelicBuildingState.Looted:
                    _obstacle.Deactivate(GameObjectActivationMode.MoveTransform);
                    break;
                case RelicBuildingState.Disactivated:
                    UpdatePosition();
                    break;
                // Any state outside the three handled ones throws ArgumentOutOfRangeException.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        private void UpdatePosition()
        {
            // Converts the relic's domain position to a world Vector3.
            _obstacle.transform.position = _relicBuilding.Position.ToVector3();
        }
        
        public void OnDestroy()
        {
            // Unsubscribes so the relic no longer calls into a destroyed component.
            _relicBuilding.OnStateChanged -= OnRelicBuildingStateChanged;
        }
    }
}
