/*
 * Campaign save layout for content version 1: fraction code, IsHalloween flag, acts as
 * ActSaveModelv1, cards, available campaign card codes, rewards, passed and last-node question
 * codes, and the pending post-question state.
 */
using System.Collections.Generic;

namespace Bravator.Core.SaveData.Models.ContentVersion1
{
    public class CampaignSaveModelv1 : ISaveModel
    {
        public string FractionCode { get; set; }
        public bool IsHalloween { get; set; }
        public ActSaveModelv1[] Acts { get; set; }
        public CardSaveModel[] Cards { get; set; }
        public List<string> AvailableCampaignCards { get; set; }
        public RewardSaveModel[] Rewards { get; set; }
        public string[] PassedQuestionCodes { get; set; }
        public string[] LastPassedNodePotsQuestionCodes { get; set; }
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
    }
}
