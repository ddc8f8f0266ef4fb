/*
 * Adds a check of which kind of raycaster found the UI object under a pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomInputModule : StandaloneInputModule
{
    /// <summary>
    /// True only when the pointer is over a UI object and its current raycast came from a raycaster
    /// of type T. With includeDerived, subclasses of T also match; without it, the type must be
    /// exactly T.
    /// </summary>
    public bool IsPointerOverGameObject<T>(int pointerId = -1, bool includeDerived = false) where T : BaseRaycaster
    {
        if (IsPointerOverGameObject(pointerId) && m_PointerData.TryGetValue(pointerId, out var eventData))
        {
            if (includeDerived) return eventData.pointerCurrentRaycast.module is T;

            return eventData.pointerCurrentRaycast.module.GetType() == typeof(T);
        }

        return false;
    }
}
