/*
 * Base pooled projectile view. Activate binds the shooter, target and arrow info, places the
 * bullet at the shooter's offset position and tints its trail, particles and sprite to the
 * element. Hit applies area damage or area healing at a position while the mission is active.
 */
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Components;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using Utils;
using static Utils.Extensions.ParticleSystemExtensions;

namespace SceneMain.Prefabs
{
    public class BaseBulletPrefab : Global.ReusableEntityPrefab, Bullets.IBulletPrefab
    {
        /// <summary>
        /// Offset from the caller's position, added in map space when computing where the bullet
        /// starts.
        /// </summary>
        private Vector3 _shotOffset;

        protected ElementCode CurrentElement
        {
            get;
            private set;
        }

        protected IArrowInfo ArrowInfo
        {
            get;
            private set;
        }

        public ITarget Target
        {
            get;
            set;
        }

        public AimComponent Caller
        {
            get;
            set;
        }

        /// <summary>
        /// Converts the caller's transform z and x into map coordinates, then adds the shot offset
        /// converted from map space.
        /// </summary>
        protected Vector3 Map3dCallerPosition => MapHelper.ConvertToMap(Caller.transform.position.z, Caller.transform.position.x, 0) +
            Map2DHelper.ConvertFromMap(_shotOffset);

        protected Vector3 Map2dCallerPosition => Map2DHelper.ConvertToMap3D(Map3dCallerPosition);

        [Header("Nullable")] public SpriteRenderer ArrowImage;
        public Sprite ArrowSprite;
        public Sprite ArrowDownSprite;
        public ParticleSystem ArrowDownParticleSystem;

        public ParticleSystem[] BulletParticle;
        public TrailRenderer BulletTrail;       

        public virtual void Activate(AimComponent caller, ITarget target, IArrowInfo arrowInfo, Vector3 shotOffset)
        {
            // Init runs before the fields are set; position is assigned only after Caller and
            // _shotOffset, since Map2dCallerPosition reads both.
            Init();
            Caller = caller;
            _shotOffset = shotOffset;
            Target = target;
            transform.position = Map2dCallerPosition;
            ArrowInfo = arrowInfo;
            // The element comes from damage or heal info; any other arrow info leaves the element
            // view unchanged.
            if (arrowInfo is IArrowDamageInfo damageInfo)
            {
                ChangeElementView(damageInfo.Element.Code);
            }
            else if (arrowInfo is IArrowHealInfo healInfo)
            {
                ChangeElementView(healInfo.Element.Code);
            }
        }

        public virtual void Hit(Vector2 hitPosition)
        {
            // Nothing is applied once the mission is no longer active.
            if (!Core.MissionEnvironment.IsActive)
            {
                return;
            }

            // Only area damage and area healing act in this base method; other types do nothing
            // here.
            if (ArrowInfo is IArrowDamageInfo damageInfo && damageInfo.DamageType == DamageType.Area)
            {
                Core.MissionEnvironment.DamageService.Hit(hitPosition, damageInfo);
            }
            else if (ArrowInfo is IArrowHealInfo healInfo && healInfo.HealType == HealType.Area)
            {
                Core.MissionEnvironment.HealService.HealAtPosition(hitPosition, healInfo);
            }
        }

        public void ChangeShotOffset(Vector3 offset)
        {
            // Affects the start positions computed afterwards, not the current transform.
            _shotOffset = offset;
        }
        protected void ChangeElementView(ElementCode element)
        {
            // The element's main and alternate colours drive all of the visual parts below.
            var elementModel = GameDataManager.Instance.Elements.GetItem(element);

            Color32DataModel color32 = elementModel.Color;
            Color32DataModel color322 = elementModel.AltColor;


            // Each visual part is optional and skipped when not assigned.
            if (BulletTrail != null)
            {
                BulletTrail.colorGradient = ElementHelper.GetElementalGradient(color32, color322);
            }

            if (ArrowDownParticleSystem != null)
            {
                ArrowDownParticleSystem.UpdateViewToElement(color32, color322);
            }

            if (ArrowImage != null)
            {
                ArrowImage.color = color32;
            }

            if (BulletParticle != null)
            {
                foreach (var particle in BulletParticle)
                {
                    particle.UpdateViewToElement(color32, color322);
                }
            }

            // Recorded after the view is updated, so subclasses can read which element is shown.
            CurrentElement = element;
        }
    }
}
