/*
 * Tower damage view whose Init passes the tower prefab, entity and animation names to the base
 * animated damage view, together with its serialized alive renderers and a null final argument.
 */
using SceneMain.Components;
using Global;
using Bravator.Core.Domain.Interfaces;
using UnityEngine;


namespace SceneMain.Prefabs
{
    public class TowerDamageView : BaseAnimatedBuildingDamageView
    {
        [Header("Tower settings")] 
        [SerializeField] 
        private SpriteRenderer[] _aliveRenderers;

        public void Init(TowerPrefab prefab, IAliveEntity entity, string destroyAnimationCode, string restoreSpriteAnimationName)
        {
            Init(entity, prefab, destroyAnimationCode, restoreSpriteAnimationName, _aliveRenderers, null);
        }
    }
}
