/*
 * Supplies, for a raycast hit, the objects that handle select, click and hover, together with a
 * SelectPriority number and an IsActive flag. Any of these handlers may be a different object from
 * the provider.
 */
using SceneMain.Messengers;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IRayCastProvider
    {
        IGlobalSelectable SelectObject { get; }
        IRaycastClickable ClickObject { get; }
        IRayCastHoverable HoverObject { get; }
        
        int SelectPriority { get; }
        bool IsActive { get; }
    }
}
