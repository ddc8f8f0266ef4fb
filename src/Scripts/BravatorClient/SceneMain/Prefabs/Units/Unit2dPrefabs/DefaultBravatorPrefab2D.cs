/*
 * Uses BaseDefaultBravatorPrefab2D unchanged, adding no members of its own.
 */
using Bravator.Core.GameData.Enums;
using UnityEngine.UI;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class DefaultBravatorPrefab2D : BaseDefaultBravatorPrefab2D
    {
    }
}
