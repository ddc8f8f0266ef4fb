/*
 * Data for one act, indexed by Code in GameDataManager.Acts: title and description keys, several
 * image names, a story part code and the act's nodes.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class ActModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string SelectImage { get; set; }
        public string UnlockImage { get; set; }
        public string LockImage { get; set; }
        public string TransitionImage { get; set; }
        public string FinalImage { get; set; }
        /// <summary>
        /// Nodes refer to one another only by code strings, through ActNodeModel.NextNodes.
        /// </summary>
        public List<ActNodeModel> Nodes { get; set; }
        public string DescriptionTranslation { get; set; }
        public string BackgroundTopImage { get; set; }
        public string BackgroundMiddleImage { get; set; }
        public string BackgroundBottomImage { get; set; }
        public string StoryPartCode { get; set; }
    }
}
