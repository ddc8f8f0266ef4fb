/*
 * Base for edge-of-screen markers that point at a world position while it is off camera. Init
 * places the marker and subscribes it to UI ticks. Each tick decides whether to show it, snaps it
 * to the left or right edge at a clamped height, and asks the indicators controller for a free
 * slot if that spot is taken. It then aims the arrow and calls the OnUpdate hook. Clicking moves
 * the camera toward the target, and Deactivate drops the tick subscription.
 */
using Global;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs.Ui.ScreenIndicators
{
    public abstract class BaseScreenIndicator : EntityPrefab, IScreenIndicator, IConsumer<UiTickEventArgs, UiEvent>, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private Vector2 _targetPosition;
        [SerializeField] private Image _image;
        [SerializeField] private Image Arrow;
        [SerializeField] private Image EnterEffect;
        [SerializeField] protected GameObject InnerContainer;
        private System.Collections.IEnumerator _cameraMovement;

        /// <summary>
        /// Subclasses override this to follow a moving target; the click, the visibility test and
        /// the arrow all read it.
        /// </summary>
        protected virtual Vector2 TargetPosition => _targetPosition;
        protected bool CanShowIndicator = true;

        public Image Image => _image;
        [SerializeField] protected Transform Center;

        GameObject IGameObject.gameObject => gameObject;
        Transform IGameObject.transform => transform;

        public void Init(Vector2 targetPosition)
        {
            base.Init();
            _targetPosition = targetPosition;
            // Places the marker before the first tick, using the same edge-snapping as later
            // ticks.
            transform.position = GetNextMovePosition(Camera.main.WorldToScreenPoint(targetPosition));
            UiMessenger.Register(UiEvent.UiTick, this);
        }

        public void Consume(UiTickEventArgs eventArgs)
        {
            // The marker is shown only while the indicator is allowed, the player option is on,
            // the controllers exist and the target is off screen. Any failed check hides it.
            if (CanShowIndicator
                && PlayerOptionsManager.Instance != null
                && PlayerOptionsManager.Instance.CanShowScreenIndicators
                && MainController.Instance != null
                && MainController.Instance.Camera2DController.IsPositionOutOfScreen(TargetPosition))
                ShowIndicator();
            else HideIndicator();

            OnUpdate();
        }

        protected virtual void OnUpdate()
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            MainController.Instance.AudioController.PlayIndicatorHover();

            // The hover effect is skipped while game speed is zero, though the hover sound still
            // plays.
            if (MainController.Instance.GameSpeed > 0f)
                EnterEffect.enabled = true;
        }

        public virtual void OnPointerExit(PointerEventData eventData) => EnterEffect.enabled = false;

        public void OnPointerClick(PointerEventData eventData)
        {
            MainController.Instance.AudioController.PlayIndicatorClick();
            GlobalSelectObserver.ClearSelection();
            MainController.Instance.Camera2DController.MoveCameraTowardsTarget(TargetPosition);
        }

        private void HideIndicator() => InnerContainer.SetActive(false);

        private void UpdateArrow(Vector3 pos)
        {
            Vector3 zPoint = (pos - transform.position).normalized;

            float angle = Mathf.Atan2(zPoint.y, zPoint.x);
            // Places the arrow on a ring around the image. The ring is half of image width plus
            // arrow width horizontally, and half of image height plus arrow width vertically.
            float x = Mathf.Cos(angle) *
                      ((Image.rectTransform.sizeDelta.x + Arrow.rectTransform.sizeDelta.x) / 2);
            float y = Mathf.Sin(angle) *
                      ((Image.rectTransform.sizeDelta.y + Arrow.rectTransform.sizeDelta.x) / 2);
            Arrow.transform.localPosition = new Vector2(x, y);
            Quaternion look = Quaternion.LookRotation(zPoint);
            // LookRotation reports a yaw of 270 when the direction points toward negative x. The
            // sign of the z rotation flips between the two cases so the arrow follows the
            // direction on both sides.
            Arrow.rectTransform.localRotation = look.eulerAngles.y == 270
                ? Quaternion.Euler(0, 0, look.eulerAngles.x + 90)
                : Quaternion.Euler(0, 0, -(look.eulerAngles.x + 90));
        }

        private Vector2 GetNextMovePosition(Vector2 pos)
        {
            float minIndicatorSize = GetIndicatorSize();
            float offSetDistancePercent = Screen.width * 0.0275f;
            float indicatorMinX = minIndicatorSize;
            float indicatorMaxX = Screen.width - minIndicatorSize - offSetDistancePercent;

            Vector2 indicatorMovementZoneY = GetIndicatorMovementZoneY();

            // The x position is snapped to one edge: a target right of screen centre goes to
            // indicatorMaxX, anything else to indicatorMinX. With width 1920 and size 56 that is
            // 1920 - 56 - 52.8 = 1811.2, or 56.
            pos.x = pos.x > Screen.width / 2f ? indicatorMaxX : indicatorMinX;
            pos.y = Mathf.Clamp(pos.y, indicatorMovementZoneY.x, indicatorMovementZoneY.y);
            return pos;
        }

        private Vector2 GetIndicatorMovementZoneY()
        {
            // Uses a margin of 150 scaled by resolution, plus the indicator size, at each end. At
            // height 1080, scale 1 and size 56 this gives 206 to 874.
            float offSetDistancePercent = 150 * PlayerOptionsManager.Instance.ResolutionScaleFactor;
            float indicatorOffSet = GetIndicatorSize();
            float indicatorMinY = offSetDistancePercent + indicatorOffSet;
            float indicatorMaxY = Screen.height - offSetDistancePercent - indicatorOffSet;

            return new Vector2(indicatorMinY, indicatorMaxY);
        }

        private float GetIndicatorSize()
        {
            // Half the image height plus one and a half arrow heights, scaled. An image of 64 and
            // an arrow of 16 at scale 1 give 32 + 24 = 56.
            float minIndicatorSize = (Image.rectTransform.sizeDelta.y / 2 + Arrow.rectTransform.sizeDelta.y * 1.5f)
                                     * PlayerOptionsManager.Instance.ResolutionScaleFactor;
            return minIndicatorSize;
        }

        private void ShowIndicator()
        {
            UpdateArrow(TargetPosition);
            Vector2 nextMovePosition = GetNextMovePosition(Camera.main.WorldToScreenPoint(TargetPosition));

            // This zone uses a 100-unit margin and an unscaled size, so it differs from the
            // clamping zone. It only bounds the search for a free slot.
            float indicatorSize = Image.rectTransform.sizeDelta.y / 2
                                  + Arrow.rectTransform.sizeDelta.y * 1.5f;
            float offSetDistancePercent = 100 * PlayerOptionsManager.Instance.ResolutionScaleFactor;
            Vector2 indicatorMovementZoneY = new Vector2(offSetDistancePercent + indicatorSize,
                Screen.height - offSetDistancePercent - indicatorSize);

            Vector2 result = ScreenIndicatorsController.Instance.CheckMovementPosition(nextMovePosition, this)
                ? nextMovePosition
                : ScreenIndicatorsController.Instance.FindFreePosition(nextMovePosition,
                    indicatorMovementZoneY, this);

            // The screen-space result goes through the camera controller's conversion before it is
            // assigned to the transform.
            transform.position = MainController.Instance.Camera2DController.GetWorldToScreenPoint(result);
            InnerContainer.SetActive(true);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            UiMessenger.Remove(UiEvent.UiTick, this);
        }
    }
}
