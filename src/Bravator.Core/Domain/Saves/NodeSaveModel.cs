using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Saves
{
    public class NodeSaveModel
    {
        public int Id { get; set; }
        public ActNodeState State { get; set; }
        public bool IsReopened { get; set; }
    }
}
