/*
 * Tracks blockers keyed by integer id, each of which can set a required game speed, lock selection
 * and hover, and lock camera movement. Whenever a set changes, it pushes the combined result to
 * TimeController and MainController. One id can hold any mix of the three kinds. AddBlocker adds
 * the kinds it is asked for and releases the rest, and RemoveBlocker releases all three. It also
 * keeps HideIfBackgroundComponent objects, hiding them while any UI blocker exists and showing
 * them again when the last one goes.
 */
using System.Collections.Generic;
using System.Linq;
using Enums;
using Utils.UtilComponents;

namespace SceneMain.Messengers
{
    public class GlobalBlockerObserver
    {
        /// <summary>
        /// Maps a blocker id to the game speed it requires; when several exist, the smallest enum
        /// value wins.
        /// </summary>
        private readonly Dictionary<int, GameTimeState> _timeBlockers = new Dictionary<int, GameTimeState>(4);
        private readonly HashSet<int> _uiBlockers = new HashSet<int>();
        private readonly HashSet<int> _cameraBlockers = new HashSet<int>();
        /// <summary>
        /// Keyed by Unity instance id, so the same component is registered only once.
        /// </summary>
        private readonly Dictionary<int, HideIfBackgroundComponent> _hideIfBackgroundComponents = new Dictionary<int, HideIfBackgroundComponent>();
        public static GlobalBlockerObserver Instance { get; set; }
        public bool UiBlocked => _uiBlockers.Count > 0;

        public void AddFullBlocker(int blockerId)
        {
            AddBlocker(blockerId, GameTimeState.Stop, true, true);
        }

        /// <summary>
        /// Passing null or false releases that kind for this id, so a second call re-syncs the id's
        /// blocks. A time blocker's speed is not replaced, though: Dictionary.Add throws on the
        /// existing key, the exception is swallowed, and the first speed stays until the id is
        /// removed.
        /// </summary>
        public void AddBlocker(int blockerId, GameTimeState? requiredGameSpeed, bool blockSelectAndHover, bool blockCameraMove)
        {
            if (requiredGameSpeed != null)
            {
                try
                {
                    _timeBlockers.Add(blockerId, requiredGameSpeed.Value);
                    UpdateGameSpeed();
                }
                catch (System.ArgumentException)
                {
                    //Ignore
                }
            }
            else
            {
                TryUnblockTime(blockerId);
            }

            if (blockSelectAndHover)
            {
                // HashSet.Add returns false for an id already present, so a repeated call skips
                // the lock refresh.
                if (_uiBlockers.Add(blockerId))
                {
                    UpdateUiLock();
                }
            }
            else
            {
                TryUnblockUi(blockerId);
            }

            if (blockCameraMove)
            {
                if (_cameraBlockers.Add(blockerId))
                {
                    UpdateCameraLock();
                }
            }
            else
            {
                TryUnblockCamera(blockerId);
            }
        }

        public void RemoveBlocker(int blockerId)
        {
            TryUnblockTime(blockerId);
            TryUnblockUi(blockerId);
            TryUnblockCamera(blockerId);
        }

        public void TryAddBackgroundObject(HideIfBackgroundComponent hideIfBackgroundComponent)
        {
            try
            {
                _hideIfBackgroundComponents.Add(hideIfBackgroundComponent.GetInstanceID(), hideIfBackgroundComponent);
            }
            catch (System.ArgumentException)
            {
                //Ignore
            }
        }

        public void TryRemoveBackgroundObject(HideIfBackgroundComponent hideIfBackgroundComponent)
        {
            try
            {
                _hideIfBackgroundComponents.Remove(hideIfBackgroundComponent.GetInstanceID());
            }
            catch (KeyNotFoundException)
            {
                //Ignore
            }
        }

        private void TryUnblockTime(int blockerId)
        {
            try
            {
                if (_timeBlockers.Remove(blockerId))
                {
                    UpdateGameSpeed();
                }
            }
            catch (KeyNotFoundException)
            {
                //Ignore
            }
        }

        private void TryUnblockUi(int blockerId)
        {
            if (_uiBlockers.Remove(blockerId))
            {
                UpdateUiLock();
            }
        }

        private void TryUnblockCamera(int blockerId)
        {
            if (_cameraBlockers.Remove(blockerId))
            {
                UpdateCameraLock();
            }
        }

        private void UpdateGameSpeed()
        {
            // Outside an active mission the blocker map still changes, but TimeController is not
            // updated until a later change during a mission.
            if (!Core.MissionEnvironment.IsActive)
            {
                return;
            }

            if (_timeBlockers.Count == 0)
            {
                TimeController.ClearRequiredSpeed();
            }
            else
            {
                // Example: if one blocker asks for Stop and another for a higher enum value, the
                // lower one is sent; once it is removed, the other becomes the required speed.
                var requiredSpeed = _timeBlockers.Values.Min(x => x);
                TimeController.SetRequiredSpeed(requiredSpeed);
            }
        }

        private void UpdateUiLock()
        {
            var lockUi = _uiBlockers.Count > 0;
            if (MainController.Instance != null)
            {
                // Lock and unlock run only when the state really changes; locking also clears
                // every tooltip.
                if (MainController.Instance.IsSelectLocked != lockUi)
                {
                    if (lockUi)
                    {
                        MainController.Instance.LockSelect();
                        TooltipsWindowController.Instance.ClearAllTooltips();
                    }
                    else
                    {
                        MainController.Instance.UnlockSelect();
                    }
                }
            }

            // Runs even without a MainController, so background components always follow the UI
            // blocker count.
            UpdateBackgroundComponents(lockUi);
        }

        private void UpdateBackgroundComponents(bool isUiLocked)
        {
            if (isUiLocked)
            {
                foreach (HideIfBackgroundComponent hide in _hideIfBackgroundComponents.Values)
                {
                    hide.Hide();
                }
            }
            else
            {
                // Iterates a copy, so a Show call that changes the registry does not break the
                // loop.
                foreach (HideIfBackgroundComponent hide in _hideIfBackgroundComponents.Values.ToArray())
                {
                    hide.Show();
                }
            }
        }

        private void UpdateCameraLock()
        {
            // Without a MainController the camera lock is skipped, though the blocker set has
            // already changed.
            if (MainController.Instance == null)
            {
                return;
            }
            
            var lockCamera = _cameraBlockers.Count > 0;
            if (MainController.Instance.Camera2DController.IsPositionLocked != lockCamera)
            {
                if (lockCamera)
                {
                    MainController.Instance.Camera2DController.LockPosition();
                }
                else
                {
                    MainController.Instance.Camera2DController.UnlockPosition();
                }
            }
        }

        public GlobalBlockerObserver()
        {
        }
    }
}
