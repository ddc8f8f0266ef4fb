/*
 * Map icon for an entity that holds stashed cards; clicking it opens a window listing those cards.
 * Init places it at the entity's map location and subscribes to the cards being returned. For
 * entities that are also alive entities, it also subscribes to destroy and restore, so the image
 * hides and reappears with the entity. When the cards are returned, it drops every subscription
 * and its entity reference, then raises OnUsed.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Windows;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

namespace SceneMain.Prefabs.Ui
{
    public class StashedCardsIconPrefab : global::Global.EntityPrefab, IReusablePrefab
    {
        public event EventHandler<EventArgs> OnUsed;
        [SerializeField] private Button _button;
        [SerializeField] private Image _image;
        private IEntityCanStashCards _entityCanStashCards;

        private void Awake()
        {
            // The click listener is added once per instance here, not on each Init.
            _button.onClick.AddListener(OnButtonClick);
        }

        public void Init(Guid id, IEntityCanStashCards entityCanStashCards, Point location)
        {
            Id = id;
            _entityCanStashCards = entityCanStashCards;
            var point = Utils.Map2DHelper.ConvertToMapPoint(location);
            // The map point is placed at z 0.
            transform.position = new Vector3(point.x, point.y, 0);
            entityCanStashCards.OnStashedCardsReturned += OnStashedCardsReturned;
            if (entityCanStashCards is IAliveEntity aliveEntity)
            {
                aliveEntity.OnDestroyed += OnDestroyed;
                aliveEntity.OnRestored += OnRestored;
            }
        }

        private void OnRestored(object sender, EventArgs e)
        {
            _image.enabled = true;
        }

        private void OnDestroyed(object sender, EventArgs e)
        {
            _image.enabled = false;
        }

        private void OnStashedCardsReturned(object sender, EventArgs e)
        {
            // Every handler is removed before OnUsed, so the old entity no longer drives this
            // icon.
            _entityCanStashCards.OnStashedCardsReturned -= OnStashedCardsReturned;
            if (_entityCanStashCards is IAliveEntity aliveEntity)
            {
                aliveEntity.OnDestroyed -= OnDestroyed;
                aliveEntity.OnRestored -= OnRestored;
            }
            
            _entityCanStashCards = null;
            
            OnUsed?.Invoke(this, EventArgs.Empty);
        }

        private void OnButtonClick()
        {
            // Passes the entity's stashed cards together with a fixed string to the shared cards
            // window.
            ShowCardsWindow.Instance.ShowMissionCards(_entityCanStashCards.StashedCards, "ShowCardsWindowStashedCardsTillDawn");
        }
    }
}
