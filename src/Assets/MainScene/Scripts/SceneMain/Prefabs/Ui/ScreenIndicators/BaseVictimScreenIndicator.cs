/*
 * Screen indicator that follows a victim object, reading its Position afresh on every access
 * rather than keeping the point passed to Init.
 */
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs.Ui.ScreenIndicators
{
    public abstract class BaseVictimScreenIndicator : BaseScreenIndicator
    {
        private IIndicatorVictim _target;

        protected override Vector2 TargetPosition => _target.Position;

        protected void Init(IIndicatorVictim target)
        {
            base.Init(target.Position);
            _target = target;
        }
    }
}
