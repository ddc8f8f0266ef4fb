/*
 * Builds an act's node graph from a flat list. It links nodes by the codes in each model's
 * NextNodes, gives each node a stage equal to its longest chain of predecessors, and groups the
 * nodes into arrays by stage. IsPassed reads the last node of the last stage.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class Act
    {
        public int ActCode { get; }
        public ActModel Model { get; }
        public string Code => Model.Code;
        public string TitleTranslation => Model.TitleTranslation;
        public string Description => Model.DescriptionTranslation;
        public string TransitionImage => Model.TransitionImage;
        public string FinalImage => Model.FinalImage;
        public string BackgroundTopImage => Model.BackgroundTopImage;
        public string BackgroundMiddleImage => Model.BackgroundMiddleImage;
        public string BackgroundBottomImage => Model.BackgroundBottomImage;
        public ActNode[][] Nodes { get; }
        public IEnumerable<ActNode> AllNodes => Nodes.SelectMany(x => x);
        /// <summary>
        /// False for an act with no nodes; otherwise only the final node of the last stage decides.
        /// </summary>
        public bool IsPassed => Nodes.Length > 0 && Nodes[^1][^1].State == ActNodeState.Complete;

        public Act(int actCode, ActModel model, IList<ActNode> nodes)
        {
            ActCode = actCode;
            Model = model;
            foreach (var node in nodes)
            {
                // A null list is treated as empty and codes with no matching node are skipped.
                // When codes are duplicated, the first node wins.
                foreach (var nextCode in node.Model.NextNodes ?? new List<string>())
                {
                    var next = nodes.FirstOrDefault(x => x.Code == nextCode);
                    if (next != null)
                    {
                        node.NextNodes.Add(next);
                        next.PreviousNodes.Add(node);
                    }
                }
            }

            foreach (var node in nodes)
            {
                // Stages need every link in place, so this runs after the linking loop. For A→B,
                // A→C and B→C: A is 0, B is 1 and C is max(0, 1) + 1 = 2.
                node.StageIndex = GetStage(node);
            }

            // A node at stage k has a predecessor at stage k - 1, so stages run from 0 without
            // gaps and Nodes[s] holds stage s. GroupBy keeps input order within each stage.
            Nodes = nodes.GroupBy(x => x.StageIndex).OrderBy(x => x.Key).Select(x => x.ToArray()).ToArray();
        }

        private static int GetStage(ActNode node)
        {
            return node.PreviousNodes.Count == 0 ? 0 : node.PreviousNodes.Max(GetStage) + 1;
        }
    }
}
