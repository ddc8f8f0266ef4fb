/*
 * Saved state of one campaign node; a null State makes CampaignSaver.Restore leave the node as
 * built and skip IsReopened too.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models;

namespace Bravator.Core.Domain.Saves
{
    public class NodeSaveModel
    {
        public ActNodeState? State { get; set; }
        public bool IsReopened { get; set; }
        public QuestionSaveModel PreQuestionSaveModel { get; set; }
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
    }
}
