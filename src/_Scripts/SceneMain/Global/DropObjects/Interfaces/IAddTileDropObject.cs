/*
 * Drop target for tile cards. It checks the card code and whether hovering is allowed, then places
 * the mission card; the out value reports whether the card may be played.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces.DropObjects
{
    public interface IAddTileDropObject : IEntityPrefab
    {
        bool CanAddTile(string cardCode);
        bool CanHoverTile();
        void AddTile(MissionCard missionCard, out bool canPlayCard);
        
        Point Location { get; }

        void AddTileHoverIn(MissionCard missionCard);
        void AddTileHoverOut();
    }
}
