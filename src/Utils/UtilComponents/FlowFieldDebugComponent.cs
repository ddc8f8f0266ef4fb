/*
 * Draws temporary debug rays that show pathfinding data from the mission PathService. Cost-field
 * cells get a cross coloured by whether their ApproachingBravatorCost is maximal, and flow-field
 * cells get a short arrow in their direction. UpdateView chooses what to draw from _debugMode and
 * subscribes to a flow field only for the draw. A path-not-found message from the mission
 * messenger draws that field automatically. Cell positions come from array indices shifted by the
 * field's MaxX and MaxY.
 */
using System;
using System.Linq;
using Common.Extensions;
using GameData.Enums;
using Global;
using Bravator.Core;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.Pathfinding;
using Bravator.Core.Domain.Pathfinding.FlowFields;
using Bravator.Core.Domain.Services;
using SceneMain;
using SceneMain.Destructible;
using SceneMain.Environment;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Units;
using UnityEngine;

namespace Utils.UtilComponents
{
    [ExecuteInEditMode]
    public class FlowFieldDebugComponent : MonoBehaviour
    {
        private enum DebugMode
        {
            Mixed,
            Costs,
            Directions
        }

        /// <summary>
        /// Seconds each drawn ray stays visible.
        /// </summary>
        private const int DebugDuration = 10;

        /// <summary>
        /// Starts as Mixed, the enum's zero value.
        /// </summary>
        private DebugMode _debugMode;

        public static FlowFieldDebugComponent Instance { get; private set; }

        private void Awake()
        {
            // Only the first instance to wake becomes Instance and subscribes to OnPathNotFound.
            if (Instance != null)
            {
                return;
            }

            Instance = this;

            Core.MissionEnvironment.MissionMessenger.OnPathNotFound += InstanceOnOnPathNotFound;
        }

        private void InstanceOnOnPathNotFound(IFlowField path)
        {
            DrawDirections(path, true);
        }

        public void UpdateView()
        {
            PathService pathService = Core.MissionEnvironment.PathService;
            switch (_debugMode)
            {
                case DebugMode.Mixed:
                {
                    // Mixed: the full cell flow field toward DefaultBravatorTargetLocation, drawn
                    // with cost colours, with the subscription released right after drawing.
                    if (pathService.CellFlowFieldObserver.TrySubscribe(Constants.DefaultBravatorTargetLocation, out CellFlowField field, PathfindingMode.Full))
                    {
                        DrawDirections(field, true);
                        pathService.CellFlowFieldObserver.Unsubscribe(Constants.DefaultBravatorTargetLocation);
                    }

                    break;
                }
                case DebugMode.Costs:
                    DrawCosts();
                    break;
                case DebugMode.Directions:
                {
                    // Directions: the squad of the first mission objective, so MissionObjectives
                    // needs at least one entry.
                    var defaultTarget = Core.MissionEnvironment.TargetObserver.MissionObjectives[0].Squad;
                    if (pathService.SquadFlowFieldObserver.TrySubscribe(defaultTarget, out SquadFlowField field, PathfindingMode.Simple))
                    {
                        // Unsubscribed before drawing; the field returned through the out
                        // parameter is still drawn afterwards.
                        pathService.SquadFlowFieldObserver.Unsubscribe(defaultTarget);
                        DrawDirections(field, false);
                    }

                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private Bravator.Core.Domain.Interfaces.IUnit GetWarrior()
        {
            return MainController.Instance.WarriorContainer.PlayerUnits3d.Values.FirstOrDefault()?.Unit;
        }

        private static Bravator.Core.Domain.Interfaces.IUnit GetBravator()
        {
            return MainController.Instance.BravatorController.AllBravator.FirstOrDefault()?.Unit;
        }

        private static void DrawCosts()
        {
            PathService ps = Core.MissionEnvironment.PathService;
            CostField cf = ps.CostField;
            int maxX = cf.Costs.GetLength(0);
            int maxY = cf.Costs.GetLength(1);
            for(int x = 0;x<maxX;x++)
            {
                for (int y = 0; y < maxY; y++)
                {
                    // Array indices start at 0, so subtracting MaxX and MaxY moves them to cells
                    // centred on the origin; with MaxX 10, index 0 becomes cell x -10.
                    Vector3 triple = new Cell(x - cf.MaxX, y - cf.MaxY).ToV3();
                    Color color = GetCostColor(ps, x, y);
                    DrawCross(triple, color);
                }
            }
        }

        private static void DrawDirections(IFlowField ff, bool withCosts)
        {
            PathService ps = Core.MissionEnvironment.PathService;
            CostCell[,] costs = ps.CostField.Costs;

            // Adds five cells of margin beyond the cost array on every side.
            const int spanFactor = 5;
            int maxX = costs.GetLength(0) + spanFactor * 2;
            int maxY = costs.GetLength(1) + spanFactor * 2;
            for (int x = 0; x < maxX; x++)
            {
                for (int y = 0; y < maxY; y++)
                {
                    // The margin shifts cells back by five more, so x 0 becomes cell -MaxX-5. Its
                    // cost index x-5 is -5 and falls outside the array, so GetCostColor returns
                    // white there.
                    Cell cell = new Cell(x - ff.MaxX - spanFactor, y - ff.MaxY - spanFactor);
                    FlowFieldDirection m = ff.GetMapVector(cell);
                    Vector3 displayPoint = cell.ToV3();
                    // Without costs each ray gets a random colour.
                    Color color = withCosts ? GetCostColor(ps, x - spanFactor, y - spanFactor) : UnityEngine.Random.ColorHSV();
                    
                    // A zero direction vector is shown as a cross instead of an arrow.
                    if (m.MapDirection == Vector3.zero)
                    {
                        DrawCross(displayPoint, color);
                    }
                    else
                    {
                        // Arrows are normalised and scaled to 0.1 units so that only the direction
                        // shows.
                        Debug.DrawRay(displayPoint, m.MapDirection.normalized * 0.1f, color, DebugDuration);
                    }
                }
            }
        }

        private static void DrawCross(Vector3 center, Color color)
        {
            // Four rays from the centre form a plus sign 0.16 units across in the X-Z plane.
            const float strikeHalfLength = 0.08f;
            Debug.DrawRay(center, Vector3.back * strikeHalfLength, color, DebugDuration);
            Debug.DrawRay(center, Vector3.forward * strikeHalfLength, color, DebugDuration);
            Debug.DrawRay(center, Vector3.left * strikeHalfLength, color, DebugDuration);
            Debug.DrawRay(center, Vector3.right * strikeHalfLength, color, DebugDuration);
        }

        private static Color GetCostColor(PathService pathService, int x, int y)
        {
            try
            {
                // Red marks cells whose ApproachingBravatorCost is byte.MaxValue, cyan marks all
                // others.
                return pathService.CostField.Costs[x, y].ApproachingBravatorCost == byte.MaxValue ? Color.red : Color.cyan;
            }
            catch (IndexOutOfRangeException)
            {
                return Color.white;
            }
        }
    }
}
