/*
 * Moves a UI element along a curve from a start point to a target point over a set time,
 * optionally scaling it, and then runs a finish action. Init picks the curve and resets the timer:
 * the control point sits at the midpoint, pushed up or down by a random amount up to the fly
 * height. Update then advances the timer each frame and places the element through
 * MathUtils.GetCurve. When the timer reaches the fly time, the element snaps to the target and the
 * finish action runs once; with destroyOnFinish, that action removes the game object.
 */
using System;
using SceneMain.Helpers;
using UnityEngine;

public class CurveFly : MonoBehaviour
{
    private const float DefaultFlyHeight = 2f;

    [SerializeField] private RectTransform _rectTransform;

    /// <summary>
    /// Clamped to 1 so that position and scale never go past the target. Before any Init both
    /// fields are 0, and 0/0 gives NaN, whose comparisons are false, so IsFlying is false and
    /// Update does nothing. An Init with a time of zero gives the same NaN, so the element never
    /// moves and the finish action never runs.
    /// </summary>
    private float FlyProgress => _flyTimer / _flyTime >= 1 ? 1 : _flyTimer / _flyTime;
    private bool IsFlying => FlyProgress < 1;

    private Vector3 _startPosition;
    private Vector3 _targetPosition;
    private Vector3 _additionalPositionForCurve;
    private float _flyTimer;
    private float _flyTime;
    private float? _startScale;
    private float? _targetScale;
    private Action _finishAction;


    /// <summary>
    /// destroyOnFinish chooses self-destruction as the finish action, and this overload always uses
    /// the default fly height.
    /// </summary>
    public void Init(Vector3 target, Vector3 start, float time, bool destroyOnFinish = false, float? startScale = null,
        float? targetScale = null)
    {
        if (destroyOnFinish)
        {
            InitInner(target, start, time, DefaultFlyHeight, startScale, targetScale, DestroyOnEndFly);
        }
        else
        {
            InitInner(target, start, time, DefaultFlyHeight, startScale, targetScale, null);
        }
    }

    public void Init(Vector3 target, Vector3 start, float time, float? startScale = null,
        float? targetScale = null,
        float? customFlyHeight = null, Action actionOnFinish = null)
    {
        InitInner(target, start, time, customFlyHeight ?? DefaultFlyHeight, startScale, targetScale, actionOnFinish);
    }

    private void InitInner(Vector3 target, Vector3 start, float time, float customFlyHeight, float? startScale,
        float? targetScale, Action actionOnFinish)
    {
        if (_rectTransform == null)
            _rectTransform = GetComponent<RectTransform>();

        _flyTime = time;
        _flyTimer = 0;
        _startPosition = start;
        _targetPosition = target;
        _additionalPositionForCurve = (_targetPosition + start) / 2;

        _startScale = startScale;
        _targetScale = targetScale;

        _finishAction = actionOnFinish;

        // Bends the path away from the nearer screen edge. A start below mid-screen raises the
        // control point by up to customFlyHeight; otherwise the point is lowered. For example, a
        // start at screen y 200 on a 1080-high screen is below 540, so with height 2 the point
        // rises by 0 to 2 units.
        if (SceneMain.MainController.Instance.Camera2DController.Camera.WorldToScreenPoint(start).y < Screen.height / 2f)
            _additionalPositionForCurve.y += UnityEngine.Random.Range(0, customFlyHeight);
        else
            _additionalPositionForCurve.y -= UnityEngine.Random.Range(0, customFlyHeight);
    }

    private void Update()
    {
        Fly();
    }

    private void Fly()
    {
        if (!IsFlying)
            return;

        _flyTimer += Time.deltaTime;

        // This second check catches the frame that crosses the fly time: that frame snaps to the
        // target and fires the finish action. Later frames return at the first check, so the
        // action fires only once.
        if (IsFlying)
        {
            var position = MathUtils.GetCurve(FlyProgress, _startPosition, _additionalPositionForCurve,
                _targetPosition);
            _rectTransform.position = position;
            TryUpdateScale();
        }
        else
        {
            _rectTransform.position = _targetPosition;
            
            _finishAction?.Invoke();
        }        
    }

    private void TryUpdateScale()
    {
        if (!_startScale.HasValue || !_targetScale.HasValue)
            return;

        // Scale is linear between the two values: start 1, target 0.5 and progress 0.4 give 1 +
        // (-0.5 × 0.4) = 0.8.
        var gap = _targetScale.Value - _startScale.Value;
        var scale = _startScale.Value + gap * FlyProgress;

        transform.localScale = Vector3.one * scale;
    }

    private void DestroyOnEndFly()
    {
        Destroy(gameObject);
    }
}
