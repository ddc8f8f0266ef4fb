/*
 * Saved node states of one act, as a list of stages, each a list of nodes.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Saves
{
    public class ActSaveModel
    {
        public List<List<NodeSaveModel>> Nodes { get; set; } = new List<List<NodeSaveModel>>();
    }
}
