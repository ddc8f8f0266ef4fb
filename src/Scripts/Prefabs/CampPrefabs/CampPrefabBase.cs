/*
 * Connects a warrior camp model to the scene's hover, selection, tooltip, rune-drop and
 * spell-target systems. OnEnable hides the info button and subscribes to tooltips and camp moves.
 * Init then supplies the camp, registers and selects this prefab in the camps container's local
 * observer, and hooks model changes. Highlight calls fan out to every highlight component under
 * the object. Selecting a movable camp enters camp-moving mode with an info button and a one-time
 * tutorial, while selecting any other camp opens its info window; OnDisable undoes the
 * subscriptions.
 */
using Global;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using SceneMain.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using static SceneMain.UiConstants;

namespace SceneMain.Prefabs
{
    public abstract class CampPrefabBase : EntityPrefab, IEntityPrefab, IRayCastHoverable,
        IAddRuneDropObject, ICastTargetSpellDropObject, ITooltipVictim, IHighlight, IGlobalSelectable, IRayCastProvider, ILocalSelectable<int>
    {
        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        [SerializeField] private SpriteRenderer _flagImage;
        [SerializeField] protected Animator _flagAnimator;
        [SerializeField] private CampPrefabInfoButton _campPrefabInfoButton;

        public IWarriorCamp Camp;

        private bool _isSelected;

        /// <summary>
        /// Gathered on first use from all children, inactive ones included, and never refreshed.
        /// </summary>
        private readonly Lazy<List<Utils.UtilComponents.BuildingHighlightComponent>> _selectableImages;

        public int Guid => GetInstanceID();

        public Point Location => Camp.Location;
        public IGlobalSelectable SelectObject => this;
        public IRaycastClickable ClickObject => null;

        public IRayCastHoverable HoverObject => this;
        public ISquad Squad => Camp.Squad;

        public int SelectPriority => 3;
        /// <summary>
        /// Camps stop responding while any movable camp is selected.
        /// </summary>
        public bool IsActive => !MainController.Instance.MovableCampSelected;

        public bool TextUpdateNeeded => true;

        public Vector3 ToolTipPositionOnScreen { get; }
        public TooltipInfo[] Tooltips => TooltipInfos.TooltipInfoFactory.GetObjectTooltip(Camp).Tooltips;
        public Vector3 ToolTipVictimPositionOnScreen { get; }

        protected CampPrefabBase()
        {
            _selectableImages = new Lazy<List<Utils.UtilComponents.BuildingHighlightComponent>>(() => gameObject.GetComponentsInChildren<Utils.UtilComponents.BuildingHighlightComponent>(true).ToList());
        }

        private void OnEnable()
        {
            // The info button is shown only while this movable camp is selected, so it starts
            // hidden.
            _campPrefabInfoButton.gameObject.SetActive(false);
            TooltipsWindowController.Instance.RegisterVictim(this);
            // Every camp prefab receives every camp move; OnCampMoved filters by id.
            Core.MissionEnvironment.MissionMessenger.OnCampMoved += OnCampMoved;
        }

        public virtual void Init(IWarriorCamp camp)
        {
            Camp = camp;
            
            MainController.Instance.CampsContainer.LocalSelectObserver.Add(this);
            MainController.Instance.CampsContainer.LocalSelectObserver.Select(GetInstanceID());

            // A polygon collider added at runtime takes its shape from the flag sprite, so
            // raycasts can hit the flag.
            _flagImage.gameObject.AddComponent<PolygonCollider2D>();

            // Any model change makes the camps container rebuild this camp's prefab from the
            // model.
            camp.OnModelChanged += OnModelChanged;
        }

        private void OnModelChanged(object sender, EventArgs eventArgs)
        {
            MainController.Instance.CampsContainer.CreateAndReplace(Camp);
        }

        public void TurnAreaEffectOn(Color color)
        {
            foreach (var img in _selectableImages.Value)
            {
                img.TurnAreaEffectOn(color);
            }
        }

        public void TurnAreaEffectOff()
        {
            foreach (var img in _selectableImages.Value)
            {
                img.TurnAreaEffectOff();
            }
        }

        public void TurnSelectedEffectOn(OutlineChannels channelCode, Color? color, int[] additionalCullingMaskLayers = null)
        {
            foreach (var img in _selectableImages.Value)
            {
                img.TurnSelectedEffectOn(channelCode, color, additionalCullingMaskLayers);
            }
        }

        public void TurnSelectedEffectOff()
        {
            foreach (var img in _selectableImages.Value)
            {
                img.TurnSelectedEffectOff();
            }
        }

        public void RayCastHoverIn()
        {
            // SelectObject returns this, so the selectable outline colour is the one used.
            var color = SelectObject != null
                ? GameDataManager.Instance.UiSettings.OutlineSelectableItemColor
                : GameDataManager.Instance.UiSettings.OutlineNotSelectableItemColor;

            HighlightController.Instance.TurnSelectedEffectOn(this, UiConstants.OutlineLayers.HoverOutlineChannelCode, true, color);
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void RayCastHoverOut()
        {
            // Hover out clears this camp's outlines directly rather than through
            // HighlightController.
            TurnSelectedEffectOff();
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public void OnGlobalSelect()
        {
            _isSelected = true;
            HighlightController.Instance.HighlightOutlineCamp(this, OutlineChannels.Yellow);
            HighlightController.Instance.HighlightSquad(Camp.Squad);

            if (Camp.CanMove)
            {
                // The move-camp tutorial appears only while tutorials are shown and the event is
                // not yet passed; closing it marks it passed.
                if (!GameDataManager.Instance.Settings.HideTutorial && !GlobalScope.TutorialEventsProgressService.IsPassed("tutorial_event_move_camp"))
                {
                    var tutorialEvent = GlobalScope.GameDataManager.TutorialEvents.GetItem("tutorial_event_move_camp");
                    var notifyWindow = SceneStateController.Instance.Tutorial.NotifyWindow;
                    notifyWindow.SubscribeToClose(OnMoveCampTutorialEventClosed);
                    notifyWindow.ShowTutorialEvent(tutorialEvent);
                }
                MainController.Instance.OnMovableCampSelected(Camp);
                _campPrefabInfoButton.gameObject.SetActive(true);
            }
            else
            {
                MainController.Instance.WindowController.TryShowInfoWindow(Camp);
            }
        }

        private void OnMoveCampTutorialEventClosed()
        {
            SceneStateController.Instance.Tutorial.NotifyWindow.UnsubscribeFromClose();
            GlobalScope.TutorialEventsProgressService.Pass("tutorial_event_move_camp");
        }

        public void OnGlobalDeselect()
        {
            if (_isSelected)
            {
                _isSelected = false;
            }

            // Deselection always hides the info window and clears all highlights, whether or not
            // this camp was selected.
            MainController.Instance.WindowController.HideInfoWindow();

            HighlightController.Instance.Clear();

            if (Camp.CanMove)
            {
                MainController.Instance.OnMovableCampDeselected();
                _campPrefabInfoButton.gameObject.SetActive(false);
            }
        }

        public void SelectLocal()
        {

        }

        public void DeselectLocal()
        {

        }

        public bool CanAddRune(string runeCode)
        {
            // Returns false until Init has supplied a camp.
            return Camp != null && Camp.CanAddRune(runeCode);
        }

        public void AddRune(string runeCode)
        {
            Camp.AddRune(runeCode);
            Vector2 effectPosition = MainController.Instance.Camera2DController.GetWorldToScreenPoint(Input.mousePosition);
            MainController.Instance.RuneEffect.PlayEffect(effectPosition, runeCode);
        }

        public void AddRuneHoverIn()
        {
            HighlightController.Instance.HighlightCampForRuneDrop(this);
        }

        public void AddRuneHoverOut()
        {
            HighlightController.ClearHighlightCampForRuneDrop(this);
        }

        public IEntity GetSpellTarget(ICardData cardData, MissionCard missionCard)
        {
            // Returns the camp only when the card's play strategy accepts it, and null otherwise.
            return missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, Camp) ? Camp : null;
        }

        public void OnInfoButtonClick()
        {
            var windowController = MainController.Instance.WindowController;
            
            if (windowController.InfoWindowIsActive)
            {
                windowController.HideInfoWindow();
            }
            else
            {
                windowController.TryShowInfoWindow(Camp);
            }
        }
        
        private void OnCampMoved(object sender, CampMovedEventArgs eventArgs)
        {
            // Only the moved camp's prefab jumps to the map point of its new location.
            if (eventArgs.Camp.Id == Camp.Id)
            {
                transform.position = Utils.Map2DHelper.ConvertToMapPoint(Camp.Location);
            }
        }

        private void OnDisable()
        {
            TooltipsWindowController.Instance.DeleteVictim(this);
            SceneStateController.Instance.Tutorial.NotifyWindow.UnsubscribeFromClose();
            // Camp must have been set by Init before the object is disabled.
            Camp.OnModelChanged -= OnModelChanged;
            // The mission messenger is touched only while the mission environment is still active.
            if (Core.MissionEnvironment.IsActive)
            {
                Core.MissionEnvironment.MissionMessenger.OnCampMoved -= OnCampMoved;
            }
            
            GlobalSelectObserver.RemoveItem(this);
        }
    }

    /// <summary>
    /// Forwards pointer clicks on the info button to its camp prefab.
    /// </summary>
    public class CampPrefabInfoButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private CampPrefabBase _campPrefab;

        public void OnPointerClick(PointerEventData eventData)
        {
            _campPrefab.OnInfoButtonClick();
        }
    }
}
