/*
 * Holds a process-wide map from entity id to its AimComponent; callers register and remove entries
 * one at a time, and Reset empties the whole map.
 */
using System;
using System.Collections.Generic;
using SceneMain.Components;

namespace SceneMain.Messengers
{
    public static class AimObserver
    {
        public static Dictionary<Guid, AimComponent> Aims { get; } = new Dictionary<Guid, AimComponent>(500);


        public static void RegisterAim(Guid entityId, AimComponent aim)
        {
            // Dictionary.Add throws if the id is already registered, so each entity must be
            // removed before it registers again.
            Aims.Add(entityId, aim);
        }

        public static void Reset()
        {
            Aims.Clear();
        }

        public static void RemoveAim(Guid entityId)
        {
            // An id that is not registered is ignored, so removing twice is harmless.
            if (Aims.ContainsKey(entityId))
            {
                Aims.Remove(entityId);
            }
        }
    }
}
