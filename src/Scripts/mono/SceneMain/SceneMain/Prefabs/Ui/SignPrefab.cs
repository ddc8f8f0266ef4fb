/*
 * A short-lived sign that is either attached to an anchor with a "+count" label or placed at a
 * world position. Animated sign types play their sprite sequence once and deactivate when the
 * animator reports the end. Other types get a single sprite and run a 3-second pop-up driven by UI
 * ticks, then unregister and deactivate. The instance is reusable and identified by the Guid
 * passed to Init.
 */
using Global;
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using SceneMain.Prefabs.Interfaces;
using TMPro;
using UnityEngine;
using Utils.Animator;
using SceneMain.Helpers;
using UnityEngine.UI;
using SceneMain.Messengers;
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Prefabs.Ui
{
    public class SignPrefab : ReusableEntityPrefabWithId<Guid>, IAnimationEndListener, IConsumer<UiTickEventArgs, UiEvent>
    {
        private const float TimeForSingleSpriteSign = 3f;
        private const float SingleSignFlyHeight = 0.5f;
        private const float AdditionalNotAnimationScale = 1.2f;

        [SerializeField] private NoLoopSpriteAnimatorComponent _noLoopAnimator;
        [SerializeField] private SpriteRenderer _spriteRenderer;
        [SerializeField] private TextMeshProUGUI _countText;
        [SerializeField] private RectTransform _rectTransform;
        private float _notAnimatedSignTimer;
        private Guid _id;
        
        public override Guid ReusableId => _id;

        private void Awake()
        {
            // Registered once here, so every later Init reuses the same animator listener.
            _noLoopAnimator.AddAnimationEndListener(this);
        }

        public void Init(Guid id, Transform spawnAnchor, Enums.SignType signType, int count)
        {
            transform.SetParent(spawnAnchor);
            transform.localPosition = Vector3.zero;
            
            InitInner(id, signType, count);
        }
        
        public void Init(Guid id, Vector2 position, Enums.SignType signType)
        {
            transform.position = position;
            
            InitInner(id, signType);
        }

        private void InitInner(Guid id, Enums.SignType signType, int count = 0)
        {
            // The base Init runs before the new id is stored.
            Init();
            _id = id;
            
            if (SignHelper.IsAnimatedSign(signType))
            {
                var sprites = MainController.Instance.UiSpriteCache.GetSpritesForSign(signType);
                _noLoopAnimator.Init(sprites, false);
            }
            else
            {
                _spriteRenderer.sprite = MainController.Instance.UiSpriteCache.GetSpriteForSign(signType);
                _notAnimatedSignTimer = TimeForSingleSpriteSign;
                UiMessenger.Instance.Register<UiTickEventArgs>(UiEvent.UiTick, this);
            }
            
            _countText.text = $"+{count}";
            // Shown only for two or more. The world-position overload passes 0, so its signs never
            // show the label.
            _countText.enabled = count > 1;
        }

        public void OnAnimationEnded()
        {
            Deactivate();
        }
        
        public void Consume(UiTickEventArgs e)
        {
            if (_notAnimatedSignTimer > 0)
            {
                // The timer runs on scaled game time, so a higher game speed shortens the sign.
                _notAnimatedSignTimer -= e.DeltaTime * e.GameSpeed;
                // delta is progress from 0 to 1. SingleSignFlyHeight also serves as the halfway
                // point between rising and shrinking.
                var delta = 1 - _notAnimatedSignTimer / TimeForSingleSpriteSign;
                if (delta > SingleSignFlyHeight)
                {
                    // Second half: the sign shrinks from scale 1.2 toward 0. For example, delta
                    // 0.75 gives 1.2 × (1 - 0.5) = 0.6.
                    _rectTransform.localScale = Vector3.one * AdditionalNotAnimationScale * (1 - (delta - SingleSignFlyHeight) * 2);
                }
                else
                {
                    // First half: the sign rises to y = delta while growing toward 1.2. At speed
                    // 1, after 0.75 s the timer is 2.25, delta is 0.25, y is 0.25 and the scale is
                    // 0.6.
                    var newPosition = SingleSignFlyHeight * delta * 2;
                    _rectTransform.anchoredPosition = new Vector2(_rectTransform.anchoredPosition.x, newPosition);
                    _rectTransform.localScale = Vector3.one * AdditionalNotAnimationScale * (delta * 2);
                }

                return;
            }
            
            // Reached on the first tick after the timer has dropped to zero or below.
            UiMessenger.Instance.Remove(UiEvent.UiTick, this);
            Deactivate();
        }
    }
}
