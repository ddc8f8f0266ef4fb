/*
 * Loops a SpriteRenderer animation endlessly by restarting at frame 0 whenever the last frame is
 * reached.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.Animator
{
    public class SimpleSpriteAnimatorComponent : BaseSpriteRendererAnimatorComponent
    {
        protected override void OnLoopEnded()
        {
            ResetAndUpdateSprite();
        }
    }
}
