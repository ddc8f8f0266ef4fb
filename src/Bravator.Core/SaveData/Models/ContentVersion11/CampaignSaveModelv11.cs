/*
 * Campaign save layout for content version 11. Compared with version 5, it adds a crowns count, a
 * sub-fraction code and encountered adviser card codes. It stores acts as ActSaveModelv6 and has
 * no fields for passed or last-node question codes.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Enums;
using Bravator.Core.SaveData.Models.ContentVersion6;

namespace Bravator.Core.SaveData.Models.ContentVersion11
{
    public class CampaignSaveModelv11 : ISaveModel
    {
        public string FractionCode { get; set; }
        public int CrownsCount { get; set; }
        public string SubFractionCode { get; set; }
        public CampaignMode CampaignMode { get; set; }
        public ActSaveModelv6[] Acts { get; set; }
        public CardSaveModel[] Cards { get; set; }
        public List<string> AvailableCampaignCards { get; set; }
        public RewardSaveModel[] Rewards { get; set; }
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
        public List<string> EncounteredNewAdviserCards { get; set; }
    }
}
