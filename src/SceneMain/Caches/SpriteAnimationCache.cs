/*
 * Lazily loads SpriteAnimation prefabs by name through PrefabBundleLoader. Each prefab is kept in
 * a per-instance dictionary, so a name is loaded at most once per cache.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;
using Utils.Animator.SpriteAnimator;

namespace SceneMain.Caches
{
    public class SpriteAnimationCache
    {
        private readonly Dictionary<string, SpriteAnimation> _animations;

        public SpriteAnimationCache()
        {
            _animations = new Dictionary<string, SpriteAnimation>();
        }
        
        /// <summary>
        /// Whatever GetPrefab returns, including null, is cached and returned on later calls.
        /// </summary>
        public SpriteAnimation GetAnimation(string animationName)
        {
            if (_animations.TryGetValue(animationName, out var spriteAnimation))
                return spriteAnimation;

            var animationPrefab = PrefabBundleLoader.GetPrefab<SpriteAnimation>(animationName);
            _animations.Add(animationName, animationPrefab);
            return animationPrefab;
        }
    }
}
