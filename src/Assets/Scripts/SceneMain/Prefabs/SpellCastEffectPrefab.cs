/*
 * Plays a one-shot cast animation at the mouse position and raises OnUsed when the animation end
 * is reported, so the effect can be handed back for reuse.
 */
using System;
using UnityEngine;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs
{
    public class SpellCastEffectPrefab : Global.EntityPrefab, Interfaces.IReusablePrefab
    {

        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// Hashed once and shared by all instances, so the trigger name is not rehashed on every
        /// cast.
        /// </summary>
        private static readonly int _playCastAnimationTrigger = Animator.StringToHash("PlayCastAnimation");
        public event EventHandler<EventArgs> OnUsed;

        public override void Init()
        {
            base.Init();
            transform.position = Input.mousePosition;
            _animator.SetTrigger(_playCastAnimationTrigger);
        }

        public void OnAnimationEnd()
        {
            this.OnUsed?.Invoke(this, EventArgs.Empty);
        }
    }
}
