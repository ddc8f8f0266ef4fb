/*
 * Concrete Arab warrior mirror; all behaviour comes from BaseArabWarriorPrefab2D.
 */
using SceneMain.Components.Animations;
using Assets.Scripts.SceneMain.Components.Animations.DefaultWarrior;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class ArabWarriorPrefab2D : BaseArabWarriorPrefab2D
    {
    }
}
