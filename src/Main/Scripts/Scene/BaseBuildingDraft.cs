/*
 * Acts as a placement preview for a tile building. It holds only its map location, the building
 * model looked up from the tile building's code, the tile building itself and the cells it
 * reserves against decorations. The constructor works out those cells once, from either the
 * model's anti-decoration field or its prefab's obstacle, rotated by the tile building's rotation.
 * Nearly every other ITileBuilding member throws on access, covering health, shields, fog, perks,
 * attributes and events. Callers can therefore read only location, model, tile building,
 * anti-decoration cells and building state, and rely on equality and hashing, which depend on
 * location and model.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Extensions;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.Domain.Obstacles;
using Bravator.Core.Domain.Pathfinding;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace SceneMain
{
    // Drafts need for preview purposes to know the building\decoration's position on a map, the structure of the building
    public abstract class BaseBuildingDraft : ITileBuilding
    {
        /// <summary>
        /// Each property that needs a live building throws when read, so code that holds a draft
        /// through ITileBuilding must not touch these.
        /// </summary>
        public Guid Id => throw new NotSupportedException("Can't call this for DRAFT building");
        public EntityType EntityType => throw new NotSupportedException("Can't call this for DRAFT building");
        public bool NeedRestore => throw new NotSupportedException("Can't call this for DRAFT building");
        public int Health => throw new NotSupportedException("Can't call this for DRAFT building");
        public int CurrentHealth => throw new NotSupportedException("Can't call this for DRAFT building");
        public int Shield => throw new NotSupportedException("Can't call this for DRAFT building");
        public int CurrentShield => throw new NotSupportedException("Can't call this for DRAFT building");
        public bool HasShield => throw new NotSupportedException("Can't call this for DRAFT building");
        public bool IsStunned => throw new NotSupportedException("Can't call this for DRAFT building");
        public int Defence => throw new NotSupportedException("Can't call this for DRAFT building");
        public int AoeDefence => throw new NotSupportedException("Can't call this for DRAFT building");
        public bool IsOnPlayerSide => throw new NotSupportedException("Can't call this for DRAFT building");
        /// <summary>
        /// Set once in the constructor; Equals and GetHashCode use it together with BuildingModel.
        /// </summary>
        public Point Location { get; }
        public Vector2 Position => throw new NotImplementedException();
        public Cell CenterCell => throw new NotSupportedException("Can't call this for DRAFT building");
        /// <summary>
        /// Returned exactly as given to the constructor, including its rotation and prefab code.
        /// </summary>
        public TileBuilding TileBuilding => _tileBuilding;
        public IObstacle Obstacle => throw new NotSupportedException("Can't call this for DRAFT building");
        public IBuildingModel BuildingModel { get; }
        public Cell[] ObstacleCells => throw new NotSupportedException("Can't call this for DRAFT building");
        public Cell[] AntiDecorationCells => _antiDecorationCells;
        public bool IsObstacleForBoreal => throw new NotSupportedException("Can't call this for DRAFT building");
        public bool IsObstacleForApproachingBravator => throw new NotSupportedException("Can't call this for DRAFT building");
        
        /// <summary>
        /// A draft reports Destroyed; subclasses can override this.
        /// </summary>
        public virtual BuildingState CurrentBuildingState => BuildingState.Destroyed;
        public string[] Tags => throw new NotSupportedException("Can't call this for DRAFT building");
        public AliveState AliveState => throw new NotSupportedException();
        public int AntiFogRange => throw new NotImplementedException();
        public Point[] AdditionalAntiFogPoints => throw new NotImplementedException();
        public bool IsFogged => throw new NotSupportedException("Can't call this for DRAFT building");
        public List<Perk> Perks => throw new NotImplementedException();
        public Element Element => throw new NotImplementedException();

        /// <summary>
        /// Adding or removing a handler throws, so a draft cannot be given to code that subscribes
        /// to entity events.
        /// </summary>
        public event Action OnElementChanged
        {
            add => throw new NotSupportedException("Can't call this for DRAFT building");
            remove => throw new NotSupportedException("Can't call this for DRAFT building");
        }

        public event EventHandler OnRestored
        {
            add => throw new NotSupportedException("Can't call this for DRAFT building");
            remove => throw new NotSupportedException("Can't call this for DRAFT building");
        }


        public event EventHandler OnCurrentHealthChanged
        {
            add => throw new NotSupportedException("Can't call this for DRAFT building");
            remove => throw new NotSupportedException("Can't call this for DRAFT building");
        }

        public event EventHandler OnDestroyed
        {
            add => throw new NotSupportedException("Can't call this for DRAFT building");
            remove => throw new NotSupportedException("Can't call this for DRAFT building");
        }
        
        public event EventHandler OnDisposed
        {
            add => throw new NotSupportedException("Can't call this for DRAFT building");
            remove => throw new NotSupportedException("Can't call this for DRAFT building");
        }

        public event ShieldRemovedEventHandler OnShieldRemoved
        {
            add => throw new NotSupportedException("Can't call this for DRAFT building");
            remove => throw new NotSupportedException("Can't call this for DRAFT building");
        }
        public event AntiFogRangeChangedEventHandler OnAntiFogRangeChanged
        {
            add => throw new NotSupportedException("Can't call this for DRAFT building");
            remove => throw new NotSupportedException("Can't call this for DRAFT building");
        }
        
        /// <summary>
        /// Computed once in the constructor from location and rotation. It stays null when the
        /// model has no anti-decoration field and its prefab's obstacle code is not found among the
        /// obstacles.
        /// </summary>
        private Cell[] _antiDecorationCells;
        private TileBuilding _tileBuilding;


        protected BaseBuildingDraft(Point location, TileBuilding tileBuilding)
        {
            // The building code must exist in the buildings collection; the model found here
            // decides which cell source is used below.
            var gameDataManager = GameDataManager.Instance;
            Location = location;
            BuildingModel = gameDataManager.Buildings.GetItem(tileBuilding.BuildingCode);
            _tileBuilding = tileBuilding;

            // A model's own anti-decoration field takes priority over its prefab's obstacle shape.
            if (!string.IsNullOrEmpty(BuildingModel.AntiDecorationFieldCode))
            {
                // The final rotation combines the tile building's rotation with the field's own
                // rotation index through Rotate.
                var rotation = tileBuilding.Rotation.Rotate(BuildingModel.AntiDecorationFieldRotationIndex);
                var antiDecorationField = gameDataManager.AntiDecorationFields.GetItem(BuildingModel.AntiDecorationFieldCode);
                _antiDecorationCells =
                    ObstacleCellCalculator.GetStructurePartCells(location,
                        rotation, antiDecorationField.CellCount, antiDecorationField.Cells);
            }
            else
            {
                // With no field, the obstacle of the prefab variant chosen by BuildingPrefabCode
                // defines the reserved cells.
                var buildingPrefabModel =
                    BuildingModel.GetBuildingPrefabModel(tileBuilding.BuildingPrefabCode);

                // Here the prefab model's obstacle rotation index is applied instead of the
                // field's index.
                var rotation = tileBuilding.Rotation.Rotate(buildingPrefabModel.ObstacleRotationIndex);
                // TryGetItem lets a prefab whose obstacle code is unknown leave the cells null
                // instead of throwing.
                if (gameDataManager.Obstacles.TryGetItem(buildingPrefabModel.ObstacleCode, out var obstacleModel))
                {
                    _antiDecorationCells =
                        ObstacleCellCalculator.GetStructurePartCells(location,
                            rotation, obstacleModel.CellCount, obstacleModel.Cells);
                }
            }
        }

        /// <summary>
        /// A draft carries no attribute values, so every attribute accessor throws.
        /// </summary>
        public T GetAttributeBasicValue<T>(AttributeEnum attributeEnum)
        {
            throw new NotSupportedException();
        }

        public T GetAttributeValue<T>(AttributeEnum attributeEnum)
        {
            throw new NotSupportedException("Can't call this for DRAFT building");
        }

        public T GetAttributeCurrentValue<T>(AttributeEnum attributeEnum)
        {
            throw new NotSupportedException();
        }

        public T AddToAttributeValue<T>(AttributeEnum attributeEnum, T value)
        {
            throw new NotSupportedException();
        }

        public bool IsValueDefault(AttributeEnum attributeCode)
        {
            throw new NotSupportedException();
        }

        public void Restore()
        {
            throw new NotSupportedException();
        }

        public void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            throw new NotImplementedException();
        }

        public void Kill(bool blockRestore = false)
        {
            throw new NotImplementedException();
        }

        public bool CanRestore()
        {
            throw new NotImplementedException();
        }

        public void FullHeal()
        {
            throw new NotSupportedException();
        }

        public void Damage(IDamageInfo damageInfo)
        {
            throw new NotSupportedException();
        }

        public void Heal(IHealInfo healInfo)
        {
            throw new NotImplementedException();
        }

        public void Vampire(Bravator.Core.Domain.HealInfos.VampireHealInfo vampireHealInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Accepts any BaseBuildingDraft subtype, while Equals(object) also requires the same
        /// runtime type. Drafts of two different subclasses can therefore be equal here but not
        /// there.
        /// </summary>
        public bool Equals(IEntity other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // A non-draft entity never equals a draft.
            return other is BaseBuildingDraft draft && Equals(draft);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Exact type matching makes this overload stricter than the IEntity overload above.
            if (obj.GetType() != GetType())
                return false;

            return Equals((BaseBuildingDraft)obj);
        }

        /// <summary>
        /// Two drafts match on Location and BuildingModel alone; TileBuilding is ignored, so the
        /// same model at the same point with another rotation counts as equal. The static
        /// object.Equals call handles a null model on either side.
        /// </summary>
        private bool Equals(BaseBuildingDraft other)
        {
            return Location.Equals(other.Location) && Equals(BuildingModel, other.BuildingModel);
        }

        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal drafts produce equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(Location, BuildingModel);
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }

        public void Unfog()
        {
            throw new NotImplementedException();
        }

        public void PluginActivated()
        {
            throw new NotSupportedException();
        }

        public void PluginDeactivated()
        {
            throw new NotSupportedException();
        }

        public void SetElement(Element element)
        {
            throw new NotImplementedException();
        }

        public void ResetPerks(List<Perk> initialPerks, HashSet<string> blockedPerks, Element initialElement)
        {
            throw new NotImplementedException();
        }

        public bool CanAddNewPerk(Perk perk)
        {
            throw new NotImplementedException();
        }

        public void AddPerk(Perk perk)
        {
            throw new NotImplementedException();
        }

        public void AddPerks(List<Perk> perks)
        {
            throw new NotImplementedException();
        }

        public void RemovePerk(Perk perk)
        {
            throw new NotImplementedException();
        }

        public void RemovePerks(List<Perk> perks)
        {
            throw new NotImplementedException();
        }

        public void ReplacePerk(Perk currentPerk, Perk nextPerk)
        {
            throw new NotImplementedException();
        }

        public void BlockPerk(string perkCode)
        {
            throw new NotImplementedException();
        }
    }
}
