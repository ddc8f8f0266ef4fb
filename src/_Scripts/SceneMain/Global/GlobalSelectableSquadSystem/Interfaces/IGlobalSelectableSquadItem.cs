/*
 * A globally selectable item that also exposes the squad it belongs to.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Messengers;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IGlobalSelectableSquadItem : IGlobalSelectable
    {
        ISquad Squad { get; }
    }
}
