/*
 * Moves the eyes sprite to one of four local positions set in the inspector, chosen by the
 * direction passed to UpdateDirection; any other Direction value throws
 * ArgumentOutOfRangeException and leaves the eyes where they were.
 */
using System;
using Bravator.Core.GameData.Enums;
using UnityEngine;

public class MonsterFogEyesPositionComponent : MonoBehaviour
{
    [SerializeField] private Vector2 _leftDirectionPosition;
    [SerializeField] private Vector2 _rigthDirectionPosition;
    [SerializeField] private Vector2 _topDirectionPosition;
    [SerializeField] private Vector2 _bottomDirectionPosition;
    [SerializeField] private SpriteRenderer _eyes;

    /// <summary>
    /// The stored positions replace localPosition outright, so they are relative to the eyes'
    /// parent, not offsets from the current spot.
    /// </summary>
    public void UpdateDirection(Direction direction)
    {
        switch (direction)
        {
            case Direction.Top:
                _eyes.transform.localPosition = _topDirectionPosition;
                break;
            case Direction.Right:
                _eyes.transform.localPosition = _rigthDirectionPosition;
                break;
            case Direction.Bottom:
                _eyes.transform.localPosition = _bottomDirectionPosition;
                break;
            case Direction.Left:
                _eyes.transform.localPosition = _leftDirectionPosition;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
        }
    }
}
