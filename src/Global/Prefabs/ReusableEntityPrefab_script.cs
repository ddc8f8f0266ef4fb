/*
 * Reusable entity prefab that raises OnUsed after Deactivate sets the disposing flag, including
 * when OnDestroy calls Deactivate.
 */
using System;
using SceneMain.Prefabs.Interfaces;
namespace Global {
    public abstract class ReusableEntityPrefab : EntityPrefab, IReusablePrefab {
        public event EventHandler<EventArgs> OnUsed;
        public override void Deactivate() {
            base.Deactivate();
            OnUsed?.Invoke(this, EventArgs.Empty);
        }
    }
}
