/*
 * Campaign save layout for content version 5. Compared with version 1, it replaces the IsHalloween
 * flag with a CampaignMode value. It keeps ActSaveModelv1 acts, cards, rewards, question code
 * lists and the pending post-question state.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Enums;
using Bravator.Core.SaveData.Models.ContentVersion1;

namespace Bravator.Core.SaveData.Models.ContentVersion5
{
    public class CampaignSaveModelv5 : ISaveModel
    {
        public string FractionCode { get; set; }
        public CampaignMode CampaignMode { get; set; }
        public ActSaveModelv1[] Acts { get; set; }
        public CardSaveModel[] Cards { get; set; }
        public List<string> AvailableCampaignCards { get; set; }
        public RewardSaveModel[] Rewards { get; set; }
        public string[] PassedQuestionCodes { get; set; }
        public string[] LastPassedNodePotsQuestionCodes { get; set; }
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
    }
}
