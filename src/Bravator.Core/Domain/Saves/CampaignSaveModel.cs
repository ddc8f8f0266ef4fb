/*
 * Serializable snapshot of a campaign run that CampaignSaver fills from the live campaign and
 * reads back on load. Acts mirror the act, stage and node layout, cards and rewards are stored as
 * codes and text ids, and shop progress is kept as lists of product ids.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Enums;
using Bravator.Core.SaveData;
using Bravator.Core.SaveData.Models;

namespace Bravator.Core.Domain.Saves
{
    public class CampaignSaveModel : ISaveModel
    {
        public string CampaignCode { get; set; }
        public string FractionCode { get; set; }
        public string SubFractionCode { get; set; }
        public CampaignMode CampaignMode { get; set; }
        public int Seed { get; set; }
        public int ActiveActIndex { get; set; }
        /// <summary>
        /// -1 means no active node; CampaignSaver writes -1 when ActiveNode is null, and Restore
        /// looks the node up only for values of zero or more.
        /// </summary>
        public int ActiveNodeId { get; set; } = -1;
        public int CrownsCount { get; set; }
        public int CorruptionValue { get; set; }
        public int StartExp { get; set; }
        public int RewardOffersCount { get; set; }
        public List<ActSaveModel> Acts { get; set; } = new List<ActSaveModel>();
        public List<CampaignCardSaveModel> Cards { get; set; } = new List<CampaignCardSaveModel>();
        public List<string> AvailableCampaignCards { get; set; }
        public List<RewardStateSaveModel> Rewards { get; set; } = new List<RewardStateSaveModel>();
        /// <summary>
        /// States of node card-select rewards and unlockable-shop rewards, matched by Key: -(nodeId
        /// + 1) for node processors, product ids for unlockable products.
        /// </summary>
        public List<RewardStateSaveModel> NodeRewards { get; set; } = new List<RewardStateSaveModel>();
        public QuestionSaveModel PostQuestionSaveModel { get; set; }
        public List<string> EncounteredNewAdviserCards { get; set; }
        public List<string> Artifacts { get; set; } = new List<string>();
        public List<string> Ascensions { get; set; } = new List<string>();
        public List<string> UnsealedCards { get; set; } = new List<string>();
        public CampaignStatistic Statistic { get; set; } = new CampaignStatistic();
        public List<CrownShopOfferSaveModel> CrownShopOffers { get; set; }
        public bool CrownShopChangeCorruptionIsFree { get; set; }
        /// <summary>
        /// Product ids are node id * 1000 plus the position in the node's list, so id 3002 is the
        /// entry at position 2 of node 3.
        /// </summary>
        public List<int> SoldProducts { get; set; } = new List<int>();
        public List<int> UnlockedProducts { get; set; } = new List<int>();
    }
}
