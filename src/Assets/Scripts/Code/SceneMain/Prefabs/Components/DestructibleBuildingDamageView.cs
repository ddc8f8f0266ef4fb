/*
 * Collects the sprite renderers under a destructible building prefab's alive container and, when
 * it exists, its in-construction container. It then passes them, with the entity and animation
 * names, to the base damage view's initialisation.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Components;
using UnityEngine;

namespace SceneMain.Prefabs
{
    public class DestructibleBuildingDamageView : BaseAnimatedBuildingDamageView
    {
        public void Init(
            BaseDestructibleBuildingPrefab prefab
            , IAliveEntity entity
            , string destroyAnimationCode
            , string restoreSpriteAnimationName
        )
        {
            var aliveSprites = prefab.AliveContainer.GetComponentsInChildren<SpriteRenderer>();
            // A missing in-construction container gives null here rather than an empty array.
            var inConstructionSprites = prefab.InConstructionContainer != null
                ? prefab.InConstructionContainer.GetComponentsInChildren<SpriteRenderer>()
                : null;

            Init(entity, prefab, destroyAnimationCode, restoreSpriteAnimationName, aliveSprites, inConstructionSprites);
        }
    }
}
