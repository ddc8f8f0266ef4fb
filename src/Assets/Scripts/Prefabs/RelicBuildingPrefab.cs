/*
 * Shows a relic building on the map and changes its look as the domain building changes state.
 * Init starts the sphere animation, colours the sphere light by the relic's element, prepares the
 * pillar destroy animation and subscribes to OnStateChanged. Each state change then swaps the
 * pillar sprite, shows or hides the sphere, plays the destroy animation, or adds or removes the
 * contract sign. When the destroy animation ends, the whole object moves to the hidden position.
 */
using System;
using Assets.Scripts.Utils.Animator;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Relics;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Utils;
using Utils.Animator;

namespace SceneMain.Prefabs {
    public class RelicBuildingPrefab : BaseDestructibleBuildingPrefab, IAnimationEndListener, IPrefabWithContract {
        [SerializeField]
        private Renderer _fogEyesRenderer;

        [Header("Sphere")]
        [SerializeField]
        private SpriteRenderer _sphereSpriteRenderer;
        [SerializeField]
        private SimpleSpriteAnimatorComponent _sphereSpriteAnimator;
        [SerializeField]
        private Light2D _sphereLight;
        
        [Header("Pillar")]
        [SerializeField]
        private SpriteRenderer _pillarSpriteRenderer;
        [SerializeField]
        private Sprite _pillarFieldSprite;
        [SerializeField]
        private Sprite _pillarCircleSprite;
        [SerializeField]
        private NoLoopSpriteAnimatorComponent _pillarDestroyAnimator;
        [SerializeField]
        private SpriteAnimation _pillarFieldDestroySpriteAnimation;

        private RelicBuilding _relicBuilding;
        private OverFogRendererComponent _overFogRendererComponent;

        private Vector3 _sphereSpriteInitialLocalPosition;

        public override void Init(IBuilding building, string prefabName, bool isTransparentDraft = false) {
            base.Init(building, prefabName, isTransparentDraft);
            
            _relicBuilding = (RelicBuilding)building;
            _overFogRendererComponent = new OverFogRendererComponent(_fogEyesRenderer, (RelicBuilding)building);
            // Recorded so ShowSphere can return the sphere to this local position after HideSphere
            // has moved it away using GameObjectActivationMode.MoveTransform.
            _sphereSpriteInitialLocalPosition = _sphereSpriteRenderer.transform.localPosition;
            
            var animation = MainController.Instance.SpriteAnimationCache.GetAnimation(_relicBuilding.Relic.SphereSpriteAnimationCode);
            // The frame time is the inverse of the frame rate: an animation at 12 fps gets 1/12 ≈
            // 0.083 s per frame.
            _sphereSpriteAnimator.Init(animation.Sprites, false, 1f/animation.Fps);

            ElementModel element = GameDataManager.Instance.Elements.GetItem(_relicBuilding.Relic.Element);
            _sphereLight.color = (Color)element.Color;
            
            _pillarDestroyAnimator.Init(_pillarFieldDestroySpriteAnimation.Sprites, true, 1f/_pillarFieldDestroySpriteAnimation.Fps);
            // This prefab is registered as the listener, so OnAnimationEnded runs when the pillar
            // destroy animation finishes.
            _pillarDestroyAnimator.AddAnimationEndListener(this);

            _relicBuilding.OnStateChanged += OnRelicBuildingStateChanged;
        }

        /// <summary>
        /// Hides the building after the destroy animation by moving it to
        /// ContainerHelper.HiddenPosition; ShowRelic moves it back.
        /// </summary>
        public void OnAnimationEnded() {
            SetPosition(ContainerHelper.HiddenPosition);
        }

        /// <summary>
        /// The sign is keyed by this prefab's Id and placed at its current position.
        /// </summary>
        public void AddContractFlag() {
            MainController.Instance.SignController.AddContractSignToObject(
                Id,
                position: transform.position,
                _relicBuilding.GetContract());
        }
        
        public void RemoveContractFlag() {
            MainController.Instance.SignController.RemoveContractSignFromObject(Id);
        }

        protected override void ShowInfoWindow() {
            MainController.Instance.WindowController.TryShowInfoWindow(_relicBuilding.Relic);
        }

        private void OnRelicBuildingStateChanged() {
            // Any state other than Pillaged, Destroyed and Dug throws ArgumentOutOfRangeException.
            switch (_relicBuilding.State) {
                case RelicBuildingState.Pillaged: {
                    ShowRelic(_pillarFieldSprite);
                    // A pillaged relic shows a contract sign only when the building has a
                    // contract.
                    if (_relicBuilding.GetContract() != null) {
                        AddContractFlag();
                    }
                    break;
                }
                case RelicBuildingState.Destroyed: {
                    HideSphere();
                    _pillarDestroyAnimator.PlayAnimation();
                    // Removes any contract sign that was added while the relic was pillaged.
                    MainController.Instance.SignController.RemoveContractSignFromObject(Id);
                    break;
                }
                case RelicBuildingState.Dug: {
                    ShowRelic(_pillarCircleSprite);
                    break;
                }
                default: {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        private void ShowRelic(Sprite pillarSprite) {
            // Stops the destroy animator and brings the building back from the hidden position to
            // its map point before the sphere and pillar sprite show again.
            _pillarDestroyAnimator.Deactivate();
            SetPosition(_relicBuilding.Position.ConvertToMapPoint());
            ShowSphere();
            _pillarSpriteRenderer.sprite = pillarSprite;
        }

        private void SetPosition(Vector3 position) {
            transform.position = position;
        }
        
        private void ShowSphere() {
            _sphereSpriteRenderer.transform.localPosition = _sphereSpriteInitialLocalPosition;
        }

        private void HideSphere() {
            _sphereSpriteRenderer.gameObject.Deactivate(GameObjectActivationMode.MoveTransform);
        }

        public override void OnDestroy() {
            base.OnDestroy();
            
            _overFogRendererComponent.Dispose();
            _relicBuilding.OnStateChanged -= OnRelicBuildingStateChanged;
            // Instance may be null while the scene is being torn down; the sign removal is skipped
            // then.
            MainController.Instance?.SignController.RemoveContractSignFromObject(Id);
        }

    } // RelicBuildingPrefab
}
