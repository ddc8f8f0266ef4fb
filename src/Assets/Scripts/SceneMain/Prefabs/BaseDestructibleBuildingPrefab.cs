/*
 * Drives the look of a building that can be damaged, destroyed, restored or under construction. It
 * switches between the alive, destroyed and in-construction containers and passes health changes
 * to a damage view. Init casts the building to IAliveEntity and, for non-drafts, subscribes to
 * health changes and, for a fogged vault, to unfogging. It also subscribes to element changes and
 * then applies the current state. OnDisable and Deactivate remove those subscriptions again. The
 * class also acts as a drop target for runes and card trades: it forwards the checks to the
 * building when the building implements the matching interface, and highlights the building while
 * a drop hovers over it.
 */
using System;
using System.Linq;
using Bravator.Core.Common.Utils;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using TMPro;
using UnityEngine;
using Utils;
using Utils.UtilComponents;

namespace SceneMain.Prefabs
{
	public class BaseDestructibleBuildingPrefab : BaseBuildingPrefab,
		IBuilding2DPrefab,
		IHighlight,
		IColorChanging,
		IAddRuneDropObject,
		ITradeCardDropObject,
		IPrefabWithAnimatedDamageView
	{
		/// <summary>
		/// Holds the same object as Building, typed as IAliveEntity for the health events. The cast
		/// in Init throws InvalidCastException for a building that is not one.
		/// </summary>
		private IAliveEntity _building;

		/// <summary>
		/// An optional marker tinted with the building's element. It is hidden when the building
		/// has no element.
		/// </summary>
		[SerializeField] private SpriteRenderer _elementalImage;

		public GameObject AliveContainer;
		public GameObject DestroyedContainer;
		public GameObject InConstructionContainer;
		public DestructibleBuildingDamageView BuildingDamageView;

		public override void Init(IBuilding building, string prefabName, bool isTransparentDraft = false)
		{
			_building = (IAliveEntity)building;

			// This only logs, and Init carries on.
			if (BuildingDamageView == null)
			{
				Debug.LogError($"Prefab \"{prefabName}\" has no DamageView! Please add {nameof(DestructibleBuildingDamageView)}.");
			}

			base.Init(building, prefabName, isTransparentDraft);

			// A draft gets no health subscription, no damage view and no quest watcher.
			if (!(_building is BuildingDraft))
			{
				if (building is Vault vault)
				{
					// A visible vault gets its quest watcher at once. A fogged vault waits for its
					// unfog event.
					if (!vault.IsFogged)
					{
						QuestWatcherController.Instance.InitWatcher(this, vault.QuestLine, AliveContainer.transform);
					}
					else
					{
						vault.OnUnfogged += OnBuildingUnfogged;
					}
				}

				_building.OnCurrentHealthChanged += OnHealthChanged;
				BuildingDamageView.Init(this, _building, building.BuildingModel.DeathAnimationWithEventName,
					building.BuildingModel.RestoreSpriteAnimationName);
			}

			if (_building is IEntityWithElement entityWithElement && _elementalImage != null)
			{
				UpdateElementImage(entityWithElement);
				entityWithElement.OnElementChanged += EntityWithElementOnOnElementChanged;
			}
			else if (_elementalImage != null)
			{
				_elementalImage.enabled = false;
			}

			// Passing Unknown as the old state makes AliveState treat the building as not just
			// restored, so the destroyed container is hidden.
			StateUpdate(BuildingState.Unknown);
		}

		public override void OnRestored()
		{
			base.OnRestored();
			if (BuildingDamageView != null)
			{
				BuildingDamageView.TryPlayRestoreAnimation(Building.CurrentBuildingState);
			}
		}

		public override void OnDestroyed()
		{
			if (BuildingDamageView != null)
				BuildingDamageView.PlayDeathEffect();
		}

		public override void OnForceDestroyed()
		{
			// Forced destruction removes the building through the building controller instead of
			// playing the death effect.
			MainController.Instance.BuildingController.DestroyBuilding(Building.Id);
		}

		protected override void OnSelect()
		{
			base.OnSelect();
			if (BuildingDamageView != null)
			{
				BuildingDamageView.ShowBars();
			}

			// The crown is shown only for a Building tagged "MainBuilding". OnDeselect hides it
			// every time, whatever the tag.
			if (Building is Building building)
			{
				if (building.Tags.Contains("MainBuilding"))
				{
					MainController.Instance.BuildingController.ShowMainBuildingCrown(Location);
				}
			}
		}

		protected override void OnDeselect()
		{
			base.OnDeselect();
			if (BuildingDamageView != null)
			{
				BuildingDamageView.HideBars();
			}

			MainController.Instance.BuildingController.HideMainBuildingCrown();
		}

		public override void OnBuildingStateChanged(BuildingState oldState)
		{
			base.OnBuildingStateChanged(oldState);
			// A change from Destroyed to Restoring returns early. Otherwise StateUpdate would play
			// the destroy sound for Restoring.
			if (Building.CurrentBuildingState == BuildingState.Restoring && oldState == BuildingState.Destroyed)
			{
				return;
			}

			StateUpdate(oldState);
		}

		public void SetDestroyView()
		{
			// Public entry to the destroyed look. StateUpdate never switches containers for
			// Destroyed; it only plays a sound.
			DestroyState();
		}

		private void OnBuildingUnfogged(object sender, EventArgs e)
		{
			if (Building is Vault vault)
			{
				QuestWatcherController.Instance.InitWatcher(this, vault.QuestLine, AliveContainer.transform);
				// Unsubscribes after the first unfog, so the watcher is created once.
				vault.OnUnfogged -= OnBuildingUnfogged;
			}
		}

		private void StateUpdate(BuildingState oldState)
		{
			// Destroyed and Restoring only play the destroy sound and leave the containers
			// untouched. Any other state, such as Unknown, does nothing here.
			switch (Building.CurrentBuildingState)
			{
				case BuildingState.Normal:
					AliveState(oldState);
					break;
				case BuildingState.Destroyed:
				case BuildingState.Restoring:
					MainController.Instance.AudioController.PlayDestroyBuilding(Building.BuildingModel.Type);
					break;
				case BuildingState.InConstruction:
					InConstructionState(oldState);
					break;
			}
		}

		private void InConstructionState(BuildingState oldState)
		{
			if (InConstructionContainer != null)
			{
				// When leaving Destroyed, the destroyed container stays visible only if the damage
				// view has a restore animation to play.
				ContainerEnabled(DestroyedContainer, oldState == BuildingState.Destroyed && BuildingDamageView.HasRestoreAnimation);
				ContainerEnabled(AliveContainer, false);
				ContainerEnabled(InConstructionContainer, true);
			}
			else
			{
				// Without a construction container, the alive look is shown instead, tinted with
				// the unfinished castle colour.
				AliveState(oldState);
				ChangeColor(UiConstants.Colours.UnfinishedCastle);
			}
		}

		private void AliveState(BuildingState oldState)
		{
			ResetColor();
			// Example: going from Restoring to Normal with a restore animation keeps the destroyed
			// container on. DamageViewAnimationEnded turns it off once the state is neither
			// Restoring nor Destroyed.
			bool wasRestored = oldState == BuildingState.Restoring || oldState == BuildingState.Destroyed;
			ContainerEnabled(DestroyedContainer, wasRestored && BuildingDamageView.HasRestoreAnimation);
			ContainerEnabled(AliveContainer, true);
			ContainerEnabled(InConstructionContainer, false);
			UpdateNightComponent();
		}

		private void DestroyState()
		{
			ResetColor();
			ContainerEnabled(AliveContainer, false);
			ContainerEnabled(DestroyedContainer, true);
			ContainerEnabled(NightContainer, false);
			ContainerEnabled(InConstructionContainer, false);
		}

		private void ContainerEnabled(GameObject container, bool active)
		{
			// Null containers are skipped, so any of the four may be left unassigned.
			if (container != null)
			{
				container.SetActive(active);
			}
		}

		private void OnHealthChanged(object sender, EventArgs e)
		{
			UpdateDamageView();
		}

		private void UpdateDamageView()
		{
			BuildingDamageView.UpdateDamageView();
		}

		/// <summary>
		/// A rune is accepted only when the building implements IEntityWithRunes and accepts that
		/// code.
		/// </summary>
		public virtual bool CanAddRune(string runeCode) => Building is IEntityWithRunes entityWithRunes && entityWithRunes.CanAddRune(runeCode);

		public virtual void AddRune(string runeCode)
		{
			if (Building is IEntityWithRunes entityWithRunes)
			{
				entityWithRunes.AddRune(runeCode);
			}
		}

		public virtual void AddRuneHoverIn()
		{
			if (Building is IEntityWithRunes)
			{
				HighlightController.Instance.HighlightBuildingForRuneDrop(Building.Id);
			}
		}

		public virtual void AddRuneHoverOut()
		{
			if (Building is IEntityWithRunes)
			{
				HighlightController.ClearHighlightBuildingForRuneDrop(Building.Id);
			}
		}

		public override void RayCastHoverIn()
		{
			base.RayCastHoverIn();
			BuildingDamageView.ShowBars();
		}

		public override void RayCastHoverOut()
		{
			base.RayCastHoverOut();
			// Passing true keeps the bars up while a countdown started by recent damage is still
			// running.
			BuildingDamageView.HideBars(true);
		}

		public bool CanTradeCard(MissionCard missionCard) => Building is IEntityCanTradeCard entityCanTradeCard && entityCanTradeCard.CanTradeCard(missionCard);
		/// <summary>
		/// This is a direct cast, so it throws for a building that cannot trade; CanTradeCard
		/// checks this first.
		/// </summary>
		public IEntityCanTradeCard GetEntityCanTradeCard() => (IEntityCanTradeCard)Building;

		public void TradeCardHoverIn()
		{
			if (Building is IEntityCanTradeCard)
			{
				HighlightController.Instance.HighlightBuildingForTrade(Building.Id);

				// Looks up the building's counter by its id and shows its draft while a card
				// hovers over the building.
				MainController.Instance.CounterContainer.Counters[Building.Id].ShowDraft();
			}
		}

		public void TradeCardHoverOut()
		{
			if (Building is IEntityCanTradeCard)
			{
				HighlightController.ClearHighlightBuildingForTrade(Building.Id);
				MainController.Instance.CounterContainer.Counters[Building.Id].HideDraft();
			}
		}

		private void EntityWithElementOnOnElementChanged()
		{
			if (_building is IEntityWithElement entityWithElement && _elementalImage != null)
			{
				UpdateElementImage(entityWithElement);
			}
		}

		private void UpdateElementImage(IEntityWithElement entityWithElement)
		{
			var elementCode = entityWithElement.Element.Code;
			// ElementCode.None hides the marker. Any other element tints it with that element's
			// colour from game data.
			if (elementCode != ElementCode.None)
			{
				_elementalImage.enabled = true;
				_elementalImage.color = GameDataManager.Instance.Elements.GetItem(elementCode).Color;
			}
			else
			{
				_elementalImage.enabled = false;
			}
		}

		private void OnDisable()
		{
			// A draft never subscribed to health changes or set up a damage view, so there is
			// nothing to undo.
			if (_building is BuildingDraft)
			{
				return;
			}
			_building.OnCurrentHealthChanged -= OnHealthChanged;
			BuildingDamageView.Destroy();
		}

		public void DamageViewAnimationEnded()
		{
			if (Building.CurrentBuildingState != BuildingState.Restoring && Building.CurrentBuildingState != BuildingState.Destroyed)
			{
				ContainerEnabled(DestroyedContainer, false);
			}

			// A building marked as disposing is removed only after its damage view animation has
			// ended.
			if (_building is Bravator.Core.Domain.BaseEntity { IsDisposing: true })
			{
				MainController.Instance.BuildingController.DestroyBuilding(Building.Id);
			}
		}

		public override void Deactivate()
		{
			base.Deactivate();
			// Unsubscribes under the same condition Init used to subscribe.
			if (_building is IEntityWithElement entityWithElement && _elementalImage != null)
			{
				entityWithElement.OnElementChanged -= EntityWithElementOnOnElementChanged;
			}
		}
	}
}
