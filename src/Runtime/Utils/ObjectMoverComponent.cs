/*
 * Moves the object in a repeating loop along two curves, offset from where it stood at Start and
 * scaled by a multiplier.
 */
using UnityEngine;

public class ObjectMoverComponent : MonoBehaviour
{
    [SerializeField] private float Time;
    [SerializeField] private AnimationCurve CurveX;
    [SerializeField] private AnimationCurve CurveY;
    [SerializeField] private float _curveMultiplier;

    private Vector3 _startPosition;

    private float _currentTime;

    public void Start()
    {
        _startPosition = transform.position;
    }

    public void Update()
    {
        // At zero or below, the timer restarts at Time and this frame does not move, so each loop,
        // the first one included, begins with one still frame.
        if (_currentTime <= 0f)
        {
            _currentTime = Time;
            return;
        }

        // The timer counts down from Time, so progress runs from 0 to 1. For example, with Time 2
        // and 0.5 left, the curves are sampled at 0.75.
        var normalizedTime = 1f - _currentTime / Time;
        var nextPosition = _startPosition + new Vector3(CurveX.Evaluate(normalizedTime), CurveY.Evaluate(normalizedTime)) * _curveMultiplier;
        transform.position = nextPosition;
        _currentTime -= UnityEngine.Time.deltaTime;
    }
}
