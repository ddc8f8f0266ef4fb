/*
 * Joins the building, selection, raycast hover and provider, indicator and highlight contracts for
 * a building on the map. Init binds it to its domain building and prefab name, and can mark it as
 * a transparent draft, which is false by default.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;

namespace SceneMain.Prefabs.Buildings
{
    public interface ISelectableBuildingPrefab : IBuildingPrefab, IGlobalSelectable, IRayCastHoverable, IRayCastProvider, IIndicatorVictim, IHighlight
    {
        void Init(IBuilding building, string prefabName, bool isTransparentDraft = false);
    }
}
