			/*
			 * Id-keyed container for EntityPrefab items. It passes to the id-keyed base either a
			 * factory with an optional parent, which uses MoveTransform mode, or an activation
			 * mode.
			 */
			using Global;
using Utils;
using System;
using UnityEngine;

namespace SceneMain.Containers
{
    public class EntityPrefabContainerWithId<T, TId> : BaseObjectContainerWithId<T, TId> 
        where T : EntityPrefab 
	{
        public EntityPrefabContainerWithId(Func<T> instantiate, Transform container = null)
            : base(instantiate, container)
        {
        }

        public EntityPrefabContainerWithId(GameObjectActivationMode activationMode = GameObjectActivationMode.SettingActive) 
	        : base(activationMode)
        {
        }
    }
}
