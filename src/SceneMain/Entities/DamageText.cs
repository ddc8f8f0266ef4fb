/*
 * Floating damage number on a reusable prefab: Init colors the text by element, places it near the
 * given position with a small random jitter and shrinks it to zero, then Update animates it for
 * one second of scaled time and raises OnUsed when finished so it can be reused.
 */
using System;
using Global;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using SceneMain.Prefabs.Interfaces;
using TMPro;
using UnityEngine;

namespace SceneMain
{
    public class DamageText : EntityPrefab, IReusablePrefab
    {
        private const float PositionOffset = 0.1f;

        [SerializeField] private TextMeshProUGUI _text = default;

        private const float AnimationUpDistance = 0.3f;
        private const float AnimationUpTime = 1f;

        private float _animationTimer = default;
        private Vector3 _startPosition;

        public event EventHandler<EventArgs> OnUsed;

        public void Init(Bravator.Core.Domain.Element element, int damage, Vector2 position)
        {
            base.Init();

            var color = GameDataManager.Instance.Elements.GetItem(element.Code).FontColor;
            _text.text = damage.ToString();
            _text.color = color;

            _animationTimer = AnimationUpTime;
            
            var randomOffset = new Vector2(
                UnityEngine.Random.Range(-PositionOffset, PositionOffset),
                UnityEngine.Random.Range(-PositionOffset / 3, 0f));
            _startPosition = position + randomOffset;
            transform.position = _startPosition;
            transform.localScale = Vector3.zero;
        }

        public void Update()
        {
            if (_animationTimer <= 0)
            {
                return;
            }

            // t falls from 1 to 0, so the text rises 0.3 units to its start point while growing
            // from zero to full size; at t = 0.5 it is 0.15 below and at half scale.
            float t = _animationTimer / AnimationUpTime;
            float newY = _startPosition.y - (AnimationUpDistance * t);
            var newPos = new Vector3(_startPosition.x, newY, _startPosition.z);
            transform.position = newPos;
            transform.localScale = Vector3.one * (1f - t);

            // AnimationSpeed scales time, so at 2 the animation ends in half a second; once the
            // timer reaches zero OnUsed fires once and later frames return early.
            _animationTimer -= Time.deltaTime * MainController.Instance.AnimationSpeed;
            if (_animationTimer <= 0f)
            {
                OnUsed?.Invoke(this, EventArgs.Empty);
            }
        }
    }    
}
