/*
 * Draws a single lightning strike at a map point with a given scale and transparency, choosing one
 * of four animations at random. When the animation component reports the end, OnUsed is raised so
 * the owner can recycle the strike. Location stays set so the owner can tell which strike
 * finished.
 */
using System;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Helpers;
using Utils;

namespace SceneMain.Prefabs
{
    public class ThunderEffectPrefab : Global.EntityPrefab, IReusablePrefab
    {
        /// <summary>
        /// Must match the number of variants the Animator's Index parameter selects; Next below
        /// returns 0 to 3.
        /// </summary>
        private const int NumberOfAnimations = 4;

        [SerializeField]
        private SpriteRenderer _thunderImage;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private AnimationEventsComponent _animationEventsComponent; 
        
        private static readonly int _animationIndexName = Animator.StringToHash("Index");
        public Point Location { get; private set; }
        public event EventHandler<EventArgs> OnUsed;

        private void Awake()
        {
            // Subscribed once in Awake, so a reused instance keeps the same single handler.
            _animationEventsComponent.OnAnimationEnd += OnThunderAnimationEnds;
        }

        private void OnThunderAnimationEnds(object sender, EventArgs e)
        {
            OnUsed?.Invoke(this, EventArgs.Empty);
        }

        public void Init(Point location, float scale, float thunderAlpha)
        {
            Location = location;
            transform.position = location.ConvertToMapPoint();
            // Only X and Y are scaled, and Z stays at 1.
            _thunderImage.transform.localScale = new Vector3(scale, scale, 1f);
            SetTransparency(thunderAlpha);
            
            var index = RandomHelper.TrueRnd.Next(NumberOfAnimations);
            _animator.SetInteger(_animationIndexName, index);
        }

        private void SetTransparency(float thunderAlpha)
        {
            // Color is a struct, so it is copied, changed and then assigned back.
            var color = _thunderImage.color;
            color.a = thunderAlpha;
            _thunderImage.color = color;
        }
        
    }
}
