/*
 * General object container that offers three ways to build the base: with no arguments using
 * SettingActive activation, from a factory with an optional parent, or from a parent only.
 */
using Utils;
using System;
using UnityEngine;

namespace SceneMain.Containers
{
    public class ObjectContainer<T> : BaseObjectContainer<T> 
        where T : MonoBehaviour
    {
        public ObjectContainer() 
            : base(GameObjectActivationMode.SettingActive)
        {
        }
        
        public ObjectContainer(Func<T> instantiate, Transform container = null) 
            : base(instantiate, container)
        {
        }

        public ObjectContainer(Transform container) 
            : base(container)
        {
        }
    }
}
