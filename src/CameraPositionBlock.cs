/*
 * Moves the camera through a state machine. Each Update reads the mouse button and the arrow or
 * WASD keys and passes them, with any pending target, to the current ICameraMoveState. If that
 * state returns a new one, it takes over. SetTarget queues a target for the next Update only.
 * PositionCheck tells whether a move would keep the camera inside the mission map.
 */
using Bravator.Core.Domain.Models;
using Utils;
using Utils.Camera;
using Utils.Camera.CameraMoveStates;
using UnityEngine;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData;
using Bravator.Core;
using Bravator.Core.Domain.Normal.Models;

public class CameraPositionBlock
{
    private readonly Camera2DController _controller;
    private readonly CameraMoveStateContext _context;
    /// <summary>
    /// Starts as IdleCameraMoveState and is replaced only through SetState, which disposes the old
    /// state first.
    /// </summary>
    private ICameraMoveState _currentMoveState;

    private Vector3 _lastMovementVector;
    private Vector3 _lastDragVector;
    /// <summary>
    /// A one-frame request: SetTarget sets it, the next Update reads it, then it is cleared. Null
    /// means there is no target.
    /// </summary>
    private Vector3? _targetPosition;

    public CameraPositionBlock(Camera2DController controller)
    {
        _controller = controller;
        _context = new CameraMoveStateContext(controller, this);
        _currentMoveState = new IdleCameraMoveState(_context);
     
    }

    public void Update()
    {
        bool leftMouseButton = Input.GetMouseButton(0);
        bool wardsButtonLeft = Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A);
        bool wardsButtonRight = Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D);
        bool wardsButtonUp = Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W);
        bool wardsButtonDown = Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S);
        // The state reports a successor through newMoveState; null keeps the current state.
        _currentMoveState.Update(leftMouseButton, wardsButtonLeft, wardsButtonRight, wardsButtonUp, wardsButtonDown,_targetPosition, out var newMoveState);
        if (newMoveState != null)
        {
            SetState(newMoveState);
        }

        // Cleared after every Update, so a target set once reaches the state in exactly one frame,
        // whether or not that state uses it.
        _targetPosition = null;
    }
    
    public void SetTarget(Vector3 targetPosition)
    {
        _targetPosition = targetPosition;
    }

    private void SetState(ICameraMoveState newMoveState)
    {
        _currentMoveState.Dispose();
        _currentMoveState = newMoveState;
    }

    /// <summary>
    /// Returns false whenever no mission is active. Otherwise the map's X length is doubled before
    /// conversion, and the check treats the result as a box centred on the origin. For example,
    /// with mapSize (10, 5), a position at x = -10 passes and one at x = 10.1 fails.
    /// </summary>
    public bool PositionCheck(Vector3 moveDirection)
    {
        if (!Core.MissionEnvironment.IsActive)
        {
            return false;
        }
        
        MapModel map = Core.MissionEnvironment.MissionDataManager.Mission.Map;
        float xLength = map.XLength * 2;
        float yLength = map.YLength;
        
        Vector3 checkingPosition = _controller.transform.position + moveDirection;
        Vector2 mapSize = Map2DHelper.ConvertToMap(new Vector3(xLength, yLength, 0));

        return checkingPosition.x <= mapSize.x && checkingPosition.y <= mapSize.y &&
               checkingPosition.x >= -mapSize.x && checkingPosition.y >= -mapSize.y;
    }
}
