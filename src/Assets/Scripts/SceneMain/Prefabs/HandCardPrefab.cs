/*
 * Drives one card in the player's hand through a small state machine. Init binds the card,
 * subscribes to gold and card-played events and starts it in ForcedMovement. Each Update does one
 * of three things: it lerps position, rotation and scale toward targets set by MoveCard, it
 * follows the mouse while dragging, or it rotates the card back while exhausting. ChangeState
 * keeps the raycast target, the spell particles, the UI pause blocker and the Escape subscription
 * in step with the state. Mouse, drag and global select callbacks move the card between states,
 * and Deactivate sends it to the discard deck.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enums;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Settings;
using SceneMain.Components;
using SceneMain.DragDrop;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs
{
    public class HandCardPrefab : EntityPrefab, IGlobalSelectable, IEntityPrefab
    {
        public CardPrefab CardPrefab;

        public GameObject CardContainer;
        public Animator Animator;
        public Image ButtonImage;
        public RectTransform RectTransform;
        public ParticleSystem SpellParticleSystem;
        public CurveFly CurveFly;

        /// <summary>
        /// Trigger hash computed once, fired on entering Exhausting.
        /// </summary>
        private static readonly int _exhaust = Animator.StringToHash("Exhaust");

        public float? TargetScale => _lerpTransformScaler.TargetScale;

        /// <summary>
        /// True only for Drag and WaitingForConfirm; DragNeutral and DragSuitable do not count.
        /// </summary>
        public bool InPlay => _currentState == State.Drag || _currentState == State.WaitingForConfirm;

        /// <summary>
        /// Holds the current drop target: Drag updates it from the mission card, Drop resolves it,
        /// and ClearSelected resets it whenever the card returns to a hand state.
        /// </summary>
        private readonly DragDropController _dragDropController = new DragDropController();

        /// <summary>
        /// Set and cleared by the mouse events; CanSelect needs it, so a settling card is only
        /// auto-selected if the cursor is still over it.
        /// </summary>
        private bool _isUnderMouse;
        private float _speed;
        private Vector3? _targetPosition;
        private Quaternion? _targetQuaternion;
        /// <summary>
        /// Defaults to InHand (0), so the first ChangeState(ForcedMovement) in InitInner is not
        /// skipped and its side effects run.
        /// </summary>
        private State _currentState;
        private MissionCard _missionCard;
        private LerpTransformScaler _lerpTransformScaler;

        /// <summary>
        /// The Guid must be a key in MissionCards or the lookup throws; Deactivate removes the
        /// model-change handler added here.
        /// </summary>
        public void Init(Guid missionCardGuid, bool ignorePlayable = false)
        {
            _missionCard = Core.MissionEnvironment.MissionDataManager.MissionCards[missionCardGuid];
            InitInner(_missionCard);
            _missionCard.OnCardModelChanged += UpdateCardModel;
        }
        
        private void UpdateCardModel(object sender, EventArgs e)
        {
            CardPrefab.ChangeModel(_missionCard.CardData);
        }

        /// <summary>
        /// Sets up the view only; _missionCard is not assigned and no model-change handler is
        /// added.
        /// </summary>
        public void Init(IPlayableCard card, bool ignorePlayable = false)
        {
            InitInner(card);
        }

        private void InitInner(IPlayableCard card)
        {
            CardPrefab.Init(card);
            _speed = GameDataManager.Instance.UiSettings.HandCardLerpSpeed;
            // ForcedMovement turns off the raycast target and clears the drag selection;
            // LerpHandCard switches to InHand once the card is within 25 units of its target.
            ChangeState(State.ForcedMovement);
            _lerpTransformScaler = new LerpTransformScaler(transform, _speed);
            
            // Removing before adding leaves a single gold handler even if InitInner runs more than
            // once.
            Core.MissionEnvironment.MissionMessenger.OnGoldChanged -= OnGoldChanged;
            Core.MissionEnvironment.MissionMessenger.OnGoldChanged += OnGoldChanged;
            Core.MissionEnvironment.MissionMessenger.OnCardPlayed += OnMissionCardPlayed;
        }

        private void OnGoldChanged(object sender, EventArgs e)
        {
            CardPrefab.UpdateIsPlayableView();
        }

        private void Update()
        {
            // Recolours the selection frame every frame, green when CanPlay is true and red
            // otherwise, so it follows gold and other changes.
            SetSelectedFormColor();
            switch (_currentState)
            {
                case State.InHand:
                case State.Selected:
                case State.ForcedMovement:
                    LerpHandCard();
                    break;
                case State.DragNeutral:
                case State.Drag:
                case State.DragSuitable:
                    DragHandCard();
                    break;
                case State.Exhausting:
                    ExhaustHandCard();
                    break;
                // While waiting for confirmation the card stays where it was dropped.
                case State.WaitingForConfirm:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Only rotates the card container back to identity; the Exhaust trigger set in ChangeState
        /// drives the rest.
        /// </summary>
        private void ExhaustHandCard()
        {
            float step = _speed * Time.deltaTime;
            Quaternion targetQuaternion = Quaternion.identity;
            CardContainer.transform.localRotation = Quaternion.Lerp(CardContainer.transform.localRotation, targetQuaternion, step);
            if (Quaternion.Angle(CardContainer.transform.localRotation, targetQuaternion) < 0.001f)
            {
                _targetQuaternion = null;
            }
        }

        private enum State
        {
            InHand = 0,
            Selected = 1,
            DragNeutral = 2,
            Drag = 3,
            DragSuitable = 4,
            WaitingForConfirm = 5,
            Exhausting = 6,
            ForcedMovement = 7,
        }

        private void ChangeState(State newState)
        {
            // Re-entering the current state does nothing, so blockers and the Escape handler are
            // never added twice.
            if (newState == _currentState)
            {
                return;
            }

            // Leaving WaitingForConfirm removes the Escape handler added on entry, so it is only
            // active while waiting.
            if (_currentState == State.WaitingForConfirm)
            {
                InputController.Instance.OnEscapePressed -= CancelWaitingConfirm;
            }

            _currentState = newState;
            // The card ignores pointer raycasts while waiting, exhausting or in forced movement,
            // so hover and drag cannot start mid-animation.
            bool enableRaycast = _currentState != State.WaitingForConfirm &&
                                 _currentState != State.Exhausting &&
                                 _currentState != State.ForcedMovement;
            ButtonImage.raycastTarget = enableRaycast;
            // Spell particles show only over a suitable spot, and only for cards that need no
            // target.
            SpellParticleSystem.gameObject.SetActive(_currentState == State.DragSuitable && !_dragDropController.RequireTarget);
            // The pause blocker is keyed by instance id. Drag states add it with both flags true.
            // Selected adds it only if pause-on-hover is enabled. WaitingForConfirm adds it and
            // listens for Escape. Every other state removes it and resets the UI messenger cache.
            if (StateIsDrag(_currentState))
            {
                GlobalBlockerObserver.Instance?.AddBlocker(GetInstanceID(), GameTimeState.UiPause, true, true);
            }
            else if (_currentState == State.Selected)
            {
                if (PlayerOptionsManager.Instance.PauseOnHoverCard)
                {
                    GlobalBlockerObserver.Instance?.AddBlocker(GetInstanceID(), GameTimeState.UiPause, false, false);
                }
            }
            else if (_currentState == State.WaitingForConfirm)
            {
                GlobalBlockerObserver.Instance?.AddBlocker(GetInstanceID(), GameTimeState.UiPause, false, false);
                InputController.Instance.OnEscapePressed += CancelWaitingConfirm;
            }
            else
            {
                UiMessenger.Instance?.ResetCache();
                GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
            }

            switch (_currentState)
            {
                case State.ForcedMovement:
                    CardContainer.SetActive(true);
                    _dragDropController.ClearSelected();
                    break;
                case State.InHand:
                    CardContainer.SetActive(true);
                    _dragDropController.ClearSelected();
                    break;
                case State.Selected:
                    // Moving to the last sibling draws the selected card above its neighbours.
                    gameObject.transform.SetAsLastSibling();
                    CardContainer.SetActive(true);
                    _dragDropController.ClearSelected();
                    break;
                case State.DragNeutral:
                    CardPrefab.HideToolTips();
                    CardContainer.SetActive(true);
                    break;
                case State.Drag:
                    CardPrefab.HideToolTips();
                    // In a plain Drag the card face is hidden; in DragSuitable it shows only for
                    // cards that need no target.
                    CardContainer.SetActive(false);
                    break;
                case State.DragSuitable:
                    CardContainer.SetActive(!_dragDropController.RequireTarget);
                    break;
                case State.Exhausting:
                    CardContainer.SetActive(true);
                    CardPrefab.HideSelectForm();
                    // The card is moved up to its parent's parent before the exhaust animation
                    // starts.
                    transform.SetParent(transform.parent.parent);
                    MainController.Instance.AudioController.PlayCardExhaust();
                    Animator.SetTrigger(_exhaust);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
                case State.WaitingForConfirm:
                    break;
            }
        }

        private void DragHandCard()
        {
            bool canPlayCard = _missionCard.CanPlay;
            // Play mode starts only above a screen-height fraction and only for a playable card;
            // CardSwitchZoneY 0.3 on a 1080-pixel screen needs mouse y of at least 324.
            if (Input.mousePosition.y >= Screen.height * GameDataManager.Instance.UiSettings.CardSwitchZoneY && canPlayCard)
            {
                _dragDropController.Drag(_missionCard);
                // A target picked by the controller makes the state DragSuitable; no target makes
                // it Drag.
                ChangeState(_dragDropController.IsSelected ? State.DragSuitable : State.Drag);
            }
            else
            {
                if (_currentState != State.DragNeutral)
                {
                    ChangeState(State.DragNeutral);
                }
            }
            // The card follows the mouse in every drag state, through the camera controller's
            // conversion.
            transform.position = MainController.Instance.Camera2DController.GetWorldToScreenPoint(Input.mousePosition);
        }

        private void LerpHandCard()
        {
            if (_targetPosition != null)
            {
                // Lerp with factor speed times delta time: speed 10 at 60 fps gives about 0.167,
                // closing about a sixth of the remaining distance each frame; Vector3.Lerp clamps
                // the factor, so at low frame rates a factor of 1 or more snaps to the target.
                float step = _speed * Time.deltaTime;
                transform.localPosition = Vector3.Lerp(transform.localPosition, _targetPosition.Value, step);

                // Forced movement ends 25 units short of the target, and the card is then selected
                // right away if it is under the mouse.
                if (_currentState == State.ForcedMovement && Vector3.Distance(RectTransform.localPosition, _targetPosition.Value) < 25f)
                {
                    ChangeState(State.InHand);
                    if (CanSelect())
                    {
                        GlobalSelectObserver.TrySelect(this);
                    }
                }

                // Clearing the target stops further lerping; a new MoveCard call sets it again.
                if (Vector3.Distance(transform.position, _targetPosition.Value) < 0.001f)
                {
                    _targetPosition = null;
                }
            }

            if (_targetQuaternion != null)
            {
                float step = _speed * Time.deltaTime;
                CardContainer.transform.localRotation = Quaternion.Lerp(CardContainer.transform.localRotation, _targetQuaternion.Value, step);

                if (Quaternion.Angle(CardContainer.transform.localRotation, _targetQuaternion.Value) < 0.001f)
                {
                    _targetQuaternion = null;
                }
            }

            // Scale is lerped every frame by the scaler, independently of the position and
            // rotation targets.
            _lerpTransformScaler?.LerpTransformScale(Time.deltaTime);
        }

        /// <summary>
        /// Called with layout targets that LerpHandCard then follows; _lerpTransformScaler is
        /// created in InitInner, so this needs Init first.
        /// </summary>
        public void MoveCard(Vector3 targetPosition, Quaternion targetQuaternion, float targetScale)
        {
            _targetPosition = targetPosition;
            _targetQuaternion = targetQuaternion;
            _lerpTransformScaler.SetTargetScale(targetScale);
        }

        public void Event_OnMouseOver()
        {
            _isUnderMouse = true;
            // Clears the raycast controller's hover so the card takes over, and selects only if
            // the card is InHand.
            MainController.Instance.RayCastController.ClearHover();
            if (CanSelect())
            {
                GlobalSelectObserver.TrySelect(this);
            }
            if (_missionCard.CardData.CardRareType == CardRareType.Curse)
            {
                MainController.Instance.AudioController.PlayHoverCardCurse();
            }
            
            CardPrefab.TrySetHoverImage();
        }

        public void Event_OnMouseExit()
        {
            _isUnderMouse = false;
            // Leaving the card while dragging, waiting or in forced movement keeps the selection;
            // DragNeutral is not listed, so leaving in that state clears it.
            if (_currentState == State.Drag || _currentState == State.DragSuitable || _currentState == State.WaitingForConfirm ||
                _currentState == State.ForcedMovement)
            {
                return;
            }

            MainController.Instance.HandController.UnblockAllCardInHand();
            GlobalSelectObserver.ClearSelection();
            CardPrefab.ResetImageToDefault();
        }

        public void Event_BeginDrag()
        {
            // Only a selected card can start a drag; the other hand cards are blocked by this
            // card's id.
            if (_currentState != State.Selected)
            {
                return;
            }

            MainController.Instance.HandController.BlockAnotherCard(_missionCard.Id);

            ChangeState(State.Drag);
        }

        public void Event_EndDrag()
        {
            // The blocker is removed before any check, so even an early return in ForcedMovement
            // releases the pause.
            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
            if (_currentState == State.ForcedMovement)
            {
                return;
            }
            MainController.Instance.HandController.HideCardPlayError();
            MainController.Instance.HandController.UnblockAllCardInHand();
            // The discard runs before the drop is resolved, and the state handling below still
            // follows it.
            if (DiscardCheck())
            {
                Core.MissionEnvironment.PlayerDeckService.DiscardCard(_missionCard);
            }

            // Only a DragSuitable release tries to play. If the drop cannot play yet, the card
            // waits for confirmation. A played card that is now exhausted starts exhausting; any
            // other played card keeps its state here.
            if (_currentState == State.DragSuitable)
            {
                DropResult dropResult = _dragDropController.Drop();
                if (dropResult.CanPlayCard)
                {
                    // Exhaustion is read again from the MissionCards dictionary after the drop.
                    if (Core.MissionEnvironment.MissionDataManager.MissionCards[_missionCard.Id].IsExhausted)
                    {
                        ChangeState(State.Exhausting);
                    }
                }
                else
                {
                    ChangeState(State.WaitingForConfirm);
                }
            }
            else if (_currentState != State.Exhausting)
            {
                ChangeState(State.InHand);
                GlobalSelectObserver.ClearSelection();
            }
        }

        public bool DiscardCheck()
        {
            // Only with the setting on: raycasts the canvas at the mouse and checks for a hit
            // whose object is exactly the discard deck area.
            if (GameDataManager.Instance.Settings.DiscardCardOnDiscardDeck)
            {
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                List<RaycastResult> results = new List<RaycastResult>();
                pointerEventData.position = Input.mousePosition;
                MainController.Instance.CanvasRaycaster.Raycast(pointerEventData, results);
                return results.Any(x => x.gameObject == MainController.Instance.UiController.DiscardDeckArea.gameObject);
            }

            return false;
        }

        public void OnGlobalSelect()
        {
            // Selecting puts the card in Selected, which applies the optional hover pause, brings
            // the card to front and clears any drag target.
            ChangeState(State.Selected);
            CardPrefab.ShowSelectedForm();
            MainController.Instance.HandController.OnHandCardSelected(_missionCard.Id);
            CardPrefab.ShowToolTips();
            if (PlayerOptionsManager.Instance.EnableCardTileBordersHint)
            {
                CardPrefab.ShowBordersHint();
            }

            UiMessenger.Invoke(new HandCardSelectedEventArgs(_missionCard));
        }

        public void OnGlobalDeselect()
        {
            // Hints, particles, cursor, highlights and the select frame are always cleared. The
            // state goes back to InHand only when not exhausting or in forced movement, so those
            // animations are not interrupted.
            MainController.Instance.TileController.ClearSuitableLocations();
            SpellParticleSystem.gameObject.SetActive(false);
            CursorController.Instance.TryChangeState(CursorState.Default);
            HighlightController.Instance.Clear();
            CardPrefab.HideSelectForm();
            if (_currentState != State.Exhausting && _currentState != State.ForcedMovement)
            {
                ChangeState(State.InHand);
                MainController.Instance.HandController.OnHandCardDeselected();
                CardPrefab.PointerExitCardEvent();
                CardPrefab.HideBordersHint();
            }
            UiMessenger.Invoke(new HandCardDeselectedEventArgs());
        }

        /// <summary>
        /// Subscribed only while in WaitingForConfirm; Escape clears the global selection.
        /// </summary>
        public void CancelWaitingConfirm(object sender, EventArgs args)
        {
            GlobalSelectObserver.ClearSelection();
        }

        public void ForcedDeselect()
        {
            // Only drag states hold a blocker that has to be released here.
            if (StateIsDrag(_currentState))
            {
                GlobalBlockerObserver.Instance.RemoveBlocker(GetInstanceID());
            }

            GlobalSelectObserver.ClearSelection();
        }

        public void TryDiscard()
        {
            // A card no longer in MissionCards is simply hidden.
            if (!Core.MissionEnvironment.MissionDataManager.MissionCards.ContainsKey(_missionCard.Id))
            {
                gameObject.SetActive(false);
                return;
            }

            MissionCard missionCard = Core.MissionEnvironment.MissionDataManager.MissionCards[_missionCard.Id];
            // Dropping the position target stops the hand lerp from pulling the card back.
            _targetPosition = null;
            if (missionCard.IsExhausted)
            {
                ChangeState(State.Exhausting);
            }
            else
            {
                Deactivate();
            }
        }

        /// <summary>
        /// Removes the model handler and enters ForcedMovement, which disables raycasts. A known
        /// exhausted card is hidden at once. Otherwise the card flies along a curve from its image
        /// to the discard deck over the configured seconds, scaling from its current x scale to the
        /// end scale, with the trail shown.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            _missionCard.OnCardModelChanged -= UpdateCardModel;
            ChangeState(State.ForcedMovement);
            if (Core.MissionEnvironment.MissionDataManager != null && _missionCard.IsExhausted)
            {
                gameObject.SetActive(false);
            }
            else if (MainController.Instance != null)
            {
                float endScale = GameDataManager.Instance.UiSettings.CardEffectEndScaleValue;
                Vector3 discardDeckPosition = MainController.Instance.UiController.DiscardDeck.position;
                float discardTimeSec = GameDataManager.Instance.UiSettings.CardEffectFlyTimeToDisCardDeckSec;

                CurveFly.Init(discardDeckPosition, CardPrefab.Image.rectTransform.position,
                    discardTimeSec, true, transform.localScale.x, endScale);
                CardPrefab.Trail.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Removes the card from the select observer, unsubscribes only while the messenger still
        /// exists, and sends a deselected event so UI listeners reset.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            GlobalSelectObserver.RemoveItem(this);
            if (Core.MissionEnvironment.MissionMessenger != null)
            {
                Core.MissionEnvironment.MissionMessenger.OnGoldChanged -= OnGoldChanged;
                Core.MissionEnvironment.MissionMessenger.OnCardPlayed -= OnMissionCardPlayed;
            }
            UiMessenger.Invoke(new HandCardDeselectedEventArgs());
        }

        private bool CanSelect()
        {
            // Auto-selection needs the cursor over the card and the card resting in hand.
            return _isUnderMouse && _currentState == State.InHand;
        }

        private void OnMissionCardPlayed(object sender, CardPlayedEventArgs eventArgs)
        {
            // Releases the pause blocker once this card's play is reported, ending a pause that
            // drag or waiting added.
            if (eventArgs.MissionCard.Id == _missionCard.Id)
            {
                GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
            }
        }

        public void ShowSuitable()
        {
            // Recolours first so the shown frame matches the current playability.
            SetSelectedFormColor();
            CardPrefab.ShowSelectedForm();
        }

        public void HideSuitable()
        {
            CardPrefab.HideSelectForm();
        }

        private void SetSelectedFormColor()
        {
            bool isPlayable = _missionCard.CanPlay;
            CardPrefab.SetSelectedFormColor(isPlayable
                ? UiConstants.Colours.GreenSelectedCard
                : UiConstants.Colours.RedSelectedCard);
        }

        private bool StateIsDrag(State state)
        {
            return state == State.Drag || state == State.DragNeutral || state == State.DragSuitable;
        }
    }
}
