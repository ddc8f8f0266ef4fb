/*
 * Tracks which drop target the dragged mission card is over and produces the drop result when it
 * is released. Drag runs on each drag update: it raycasts at the pointer, keeps the current
 * processor while its hit object is still under the pointer, and otherwise asks
 * DropProcessorFactory for a new one. Target processors get HoverIn/HoverOut calls and cursor
 * changes as they are chosen and cleared. Drop hands the result back and forgets the processor, so
 * a later Drag starts a fresh selection.
 */
using System.Linq;
using Bravator.Core.Domain;
using SceneMain.DragDrop.DropProcessors;
using UnityEngine;

namespace SceneMain.DragDrop
{
    public class DragDropController
    { 
        private IDropProcessor _activeProcessor;
        public bool IsSelected => _activeProcessor != null && _activeProcessor.CanDrop();
        public bool RequireTarget => _activeProcessor is ITargetDropProcessor;

        public void Drag(MissionCard missionCard)
        {
            var hits = Get2dRaycastHits();

            if (!hits.Any())
            {
                ClearSelected();
                return;
            }

            if (_activeProcessor is ITargetDropProcessor targetProcessor && 
                hits.Any(x => x.transform != null && x.transform.GetInstanceID() == targetProcessor.HitId))
            {
                // Keeping the same processor avoids a HoverOut/HoverIn pair and a cursor reset on
                // every frame the pointer stays on one target.
                return;
            }
            
            ClearSelected();
            _activeProcessor = DropProcessorFactory.GetSuitableTargetDropProcessor(hits, missionCard);
            
            if (_activeProcessor is ITargetDropProcessor targetProcessor1)
            {
                targetProcessor1.HoverIn();
                
                if(CursorController.Instance != null)
                    CursorController.Instance.TryChangeState(targetProcessor1.HoverCursorState);
            }
        }

        public DropResult Drop()
        {
            // Expects a processor to be active, so callers check IsSelected first; unlike
            // ClearSelected, this does not call HoverOut or reset the cursor.
            var dropResult = _activeProcessor.Drop();
            _activeProcessor = null;
            
            return dropResult;
        }

        public void ClearSelected()
        {
            if (_activeProcessor != null)
            {
                if (_activeProcessor is ITargetDropProcessor targetProcessor)
                {
                    targetProcessor.HoverOut();
                    if (CursorController.Instance != null)
                        CursorController.Instance.TryChangeState(CursorState.Default);
                }
            }

            _activeProcessor = null;
        }

        private static RaycastHit2D[] Get2dRaycastHits()
        {
            Vector3 worldToScreenPoint = MainController.Instance.Camera2DController.GetWorldToScreenPoint(Input.mousePosition);
            var results = new RaycastHit2D[20];
            // A zero direction makes the cast a point query, and any hits beyond the buffer's 20
            // slots are dropped.
            Physics2D.RaycastNonAlloc(worldToScreenPoint, Vector2.zero, results);
            return results;
        }
    }
}
