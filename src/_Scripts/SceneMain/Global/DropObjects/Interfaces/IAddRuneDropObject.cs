/*
 * Drop target for runes. CanAddRune checks a rune code before AddRune applies it, and the hover
 * pair marks a drag over the object at Location.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces.DropObjects
{
    public interface IAddRuneDropObject : IEntityPrefab
    {
        bool CanAddRune(string runeCode);
        void AddRune(string runeCode);

        Point Location { get; }

        void AddRuneHoverIn();
        void AddRuneHoverOut();
    }
}
