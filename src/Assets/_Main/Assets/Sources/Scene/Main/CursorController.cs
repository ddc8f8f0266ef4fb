/*
 * Swaps the hardware cursor image to match a requested cursor state, and keeps the last applied
 * state so that a repeat request costs nothing. OnMissionInit publishes the component through the
 * static Instance, so callers can reach it only after mission init has run on it. Each state maps
 * to one serialized texture, applied with its hotspot at the texture's top-left corner.
 */
using Bravator.Core.Domain.Messengers.MissionConsumers;
using SceneMain.Components;
using UnityEngine;

public class CursorController : MissionMonoBehaviour, IOnMissionInitConsumer
{
    [SerializeField] private Texture2D defaultCursor;
    [SerializeField] private Texture2D goldCursor;
    [SerializeField] private Texture2D hammerCursor;
    [SerializeField] private Texture2D curseCursor;
    [SerializeField] private Texture2D magnifierCursor;
    [SerializeField] private Texture2D magicCursor;
    [SerializeField] private Texture2D campCursor;

    /// <summary>
    /// Holds default(CursorState) until the first change, so a request equal to that value returns
    /// early without calling SetCursor.
    /// </summary>
    private CursorState _currentState;
    
    public static CursorController Instance;

    public void OnMissionInit()
    {
        Instance = this;
    }

    public void TryChangeState(CursorState state)
    {
        if (_currentState == state)
        {
            return;
        }
        
        switch (state)
        {
            case CursorState.Default:
                Cursor.SetCursor(defaultCursor, Vector2.zero, CursorMode.Auto);
                break;
            case CursorState.Gold:
                Cursor.SetCursor(goldCursor, Vector2.zero, CursorMode.Auto);
                break;
            case CursorState.Magnifier:
                Cursor.SetCursor(magnifierCursor, Vector2.zero, CursorMode.Auto);
                break;
            case CursorState.Curse:
                Cursor.SetCursor(curseCursor, Vector2.zero, CursorMode.Auto);
                break;
            case CursorState.Hammer:
                Cursor.SetCursor(hammerCursor, Vector2.zero, CursorMode.Auto);
                break;
            case CursorState.Magic:
                Cursor.SetCursor(magicCursor, Vector2.zero, CursorMode.Auto);
                break;
            case CursorState.Camp:
                Cursor.SetCursor(campCursor, Vector2.zero, CursorMode.Auto);
                break;
            default:
                // An unmapped state throws before _currentState is updated, so the stored state
                // still matches the cursor on screen.
                throw new System.Exception($"Cursor state({state}) not found!");
        }

        _currentState = state;
    }
}
