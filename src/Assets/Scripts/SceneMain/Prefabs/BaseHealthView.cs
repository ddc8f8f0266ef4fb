/*
 * Shows a health and shield bar pair for a living entity, keeping them visible either for a timed
 * window after damage or indefinitely on request. Init binds the entity, subscribes units to fog
 * changes and registers with the main controller's health view controller; Destroy unregisters.
 * UpdateDamageView restarts the countdown from game settings and redraws. Update counts it down
 * each frame and hides the bars at zero unless ShowBars pinned them. While the unit is fogged,
 * redraws are skipped.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace SceneMain.Prefabs
{
    public abstract class BaseHealthView: MonoBehaviour
    {
        /// <summary>
        /// Seconds left before the bars hide; zero or below means no countdown is running.
        /// </summary>
        private float _currentLifetime;
        private bool _showBarsInfinitely;
        
        private bool _enabled;

        /// <summary>
        /// Mirrors the unit's IsFogged and is only set when the entity implements the unit
        /// interface.
        /// </summary>
        private bool _fogBlock;
        protected Bravator.Core.Domain.Interfaces.IAliveEntity TargetEntity;

        [Header("Bars")]
        public ValueBar HealthBar;
        public ValueBar ShieldBar;
        
        public void Init(Bravator.Core.Domain.Interfaces.IAliveEntity entity)
        {
            TargetEntity = entity;
            
            if (TargetEntity is Bravator.Core.Domain.Interfaces.IBaseBravatorUnit baseBravatorUnit)
            {
                baseBravatorUnit.OnIsFoggedChanged += IsFoggedChanged;
                // Reads the current fog state right away, so a unit that starts fogged is blocked
                // before any redraw.
                TryUpdateFogBlock();
            }
            
            _enabled = true;
            MainController.Instance.HealthViewController.Register(this);
        }

        private void IsFoggedChanged(bool isFogged)
        {
            TryUpdateFogBlock();
        }

        public void Destroy()
        {
            if (MainController.Instance != null)
            {
                MainController.Instance.HealthViewController.TryRemove(this);
            }
        }

        private void Update()
        {
            // The early return also covers an elapsed timer, so hiding runs only on the frame the
            // countdown crosses zero.
            if (!_enabled || TargetEntity == null || _currentLifetime <= 0)
            {
                return;
            }

            if (_currentLifetime > 0)
            {
                _currentLifetime -= Time.deltaTime;
            }

            if (_currentLifetime <= 0 && !_showBarsInfinitely)
            {
                HideBars();
            }
        }

        public void Disable()
        {
            DeactivateBars();
            _enabled = false;
        }

        public void Enable()
        {
            _enabled = true;
            if (_showBarsInfinitely)
            {
                UpdateViewInner();
            }
        }
        
        public void ShowBars()
        {
            _showBarsInfinitely = true;
            UpdateViewInner();
        }

        public void HideBars(bool checkLifeTime = false)
        {
            // With checkLifeTime, an active countdown is allowed to finish: only the pin is
            // cleared, and Update hides the bars when the timer ends.
            if (checkLifeTime && _currentLifetime > 0)
            {
                _showBarsInfinitely = false;
                return;
            }

            _showBarsInfinitely = false;
            _currentLifetime = 0;
            DeactivateBars();
        }

        private void DeactivateBars()
        {
            HealthBar.gameObject.SetActive(false);
            ShieldBar.gameObject.SetActive(false);
        }

        public virtual void UpdateDamageView()
        {
            if (!_enabled)
                return;
            
            if (TargetEntity == null)
            {
                Debug.LogError("Try update damage view before call Init(Entity)");
                return;
            }

            // Restarting the timer on each hit keeps the bars up under repeated damage; with a 3
            // second setting, hits at 0 and 2 seconds hide the bars at 5.
            _currentLifetime = Bravator.Core.GameData.GameDataManager.Instance.Settings.DamageView_HealthBarLifeTimeSec;
            UpdateViewInner();
        }

        private void UpdateViewInner()
        {
            if (_fogBlock)
            {
                return;
            }

            // The float cast keeps the ratio fractional; 30 of 120 gives 0.25.
            float healthPercent = (float)TargetEntity.CurrentHealth / TargetEntity.Health;
            float shieldPercent = (float)TargetEntity.CurrentShield / TargetEntity.Shield;

            HealthBar.UpdateBar(healthPercent);
            ShieldBar.UpdateBar(shieldPercent);
        }

        private void TryUpdateFogBlock()
        {
            if (TargetEntity is Bravator.Core.Domain.Interfaces.IBaseBravatorUnit baseBravatorUnit)
            {
                _fogBlock = baseBravatorUnit.IsFogged;
                
                // Redraws only when the bars should be visible, so a fog change does not refresh
                // bars that are hidden.
                if (_showBarsInfinitely || _currentLifetime > 0)
                {
                    UpdateViewInner();
                }
            }
        }
    }
}
