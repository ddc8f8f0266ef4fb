/*
 * Holds the state of a campaign run: acts and nodes, cards, pending rewards and question,
 * corruption and artifacts. Queries combine these. Node activation and reachability follow node
 * states and the active act, NextMissionPerks gathers the perks of owned artifacts, and
 * NextRewardSeed gives each reward offer its own seed derived from the base seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class Campaign
    {
        public string Code { get; }
        public string FractionCode { get; }
        public string SubFractionCode { get; }
        public CampaignMode CampaignMode { get; }
        public int Seed { get; }
        public Act[] Acts { get; }
        public int ActiveActIndex { get; internal set; }
        /// <summary>
        /// Throws if ActiveActIndex is outside Acts.
        /// </summary>
        public Act ActiveAct => Acts[ActiveActIndex];
        public ActNode ActiveNode { get; internal set; }
        public Dictionary<Guid, CampaignCard> Cards { get; } = new Dictionary<Guid, CampaignCard>();
        public List<IReward> Rewards { get; } = new List<IReward>();
        public IQuestion CurrentQuestion { get; internal set; }
        public int CrownsCount { get; internal set; }
        public int CorruptionValue { get; internal set; }
        public int MaxCorruptionValue { get; }
        public int CorruptionLevelCount { get; }
        public int CorruptionLevel => Helpers.CorruptionHelper.GetCorruptionLevel(CorruptionValue, MaxCorruptionValue, CorruptionLevelCount);
        /// <summary>
        /// Rebuilt on each read. Artifacts without a known model or perks are skipped, and
        /// duplicate perk codes appear once.
        /// </summary>
        public List<string> NextMissionPerks => Artifacts
            .Select(x => ArtifactModels != null && ArtifactModels.TryGetValue(x, out var model) ? model : null)
            .Where(x => x?.MissionPerks != null)
            .SelectMany(x => x.MissionPerks)
            .Distinct()
            .ToList();
        /// <summary>
        /// True when no demo-enabled node is reachable, including when there are none.
        /// </summary>
        public bool IsDemoFinished => !AllNodes.Any(x => x.EnabledInDemo && IsReachable(x));
        public List<string> Artifacts { get; } = new List<string>();
        public string[] Ascensions { get; internal set; } = new string[0];
        public CampaignStatistic Statistic { get; internal set; } = new CampaignStatistic();
        public HashSet<string> UnsealedCards { get; } = new HashSet<string>();
        public int StartExp { get; internal set; }
        internal int RewardOffersCount { get; set; }

        internal Action<QuestionModel> PostQuestionAdder { get; set; }
        internal IDictionary<string, ArtifactModel> ArtifactModels { get; set; }

        public Campaign(string code, string fractionCode, string subFractionCode, CampaignMode campaignMode, int seed,
            Act[] acts, int maxCorruptionValue, int corruptionLevelCount)
        {
            Code = code;
            FractionCode = fractionCode;
            SubFractionCode = subFractionCode;
            CampaignMode = campaignMode;
            Seed = seed;
            Acts = acts;
            MaxCorruptionValue = maxCorruptionValue;
            CorruptionLevelCount = corruptionLevelCount;
        }

        public IEnumerable<ActNode> AllNodes => Acts.SelectMany(x => x.AllNodes);

        public ActNode GetNode(int id) => AllNodes.FirstOrDefault(x => x.Id == id);

        /// <summary>
        /// Winning needs the last act, and that act must be passed.
        /// </summary>
        public bool CanWin() => ActiveActIndex == Acts.Length - 1 && ActiveAct.IsPassed;

        public bool HasFinishedNodes() => AllNodes.Any(x => x.State == ActNodeState.Complete);

        /// <summary>
        /// Zero or negative prices always pass; otherwise corruption after paying must stay within
        /// the maximum. With value 7 and max 10, price 3 passes and price 4 fails.
        /// </summary>
        public bool CanPay(int price) => price <= 0 || CorruptionValue + price <= MaxCorruptionValue;

        public bool HasPendingModal() => Rewards.Count > 0 || (CurrentQuestion != null && !CurrentQuestion.IsPassed);

        // An available node once the active one is complete, or the running battle itself.
        public bool CanActivateNode(ActNode node)
        {
            // && binds tighter than ||, giving two cases. One is an available node in the active
            // act while no node is active or the active one is complete. The other is the active
            // node itself while it is current.
            return node != null
                   && node.ActCode == ActiveActIndex
                   && (node.State == ActNodeState.Available && (ActiveNode == null || ActiveNode.State == ActNodeState.Complete)
                       || node == ActiveNode && node.State == ActNodeState.Current);
        }

        private bool IsReachable(ActNode node)
        {
            // Nodes that are open, running or completable count as reachable.
            if (node.State == ActNodeState.Available || node.State == ActNodeState.Current || node.State == ActNodeState.Completable)
            {
                return true;
            }

            // A locked node counts when it lies in the active or a later act and every node of its
            // stage is still Locked or Available.
            return node.State == ActNodeState.Locked
                   && node.ActCode >= ActiveActIndex
                   && !Acts[node.ActCode].Nodes[node.StageIndex].Any(x => x.State != ActNodeState.Locked && x.State != ActNodeState.Available);
        }

        public string[] GetAllNodeBravatorCards(ActNode node)
        {
            // Non-battle nodes get an empty array; battle nodes get every bravator card in the
            // campaign, whatever the node.
            if (node == null || node.Type != ActNodeType.Battle)
            {
                return new string[0];
            }

            return Cards.Values.Where(x => x.CardData.IsBravatorCard).Select(x => x.CardCode).ToArray();
        }

        /// <summary>
        /// The post-increment makes each call return the next seed: with seed 100, the offers get
        /// 100, 101 and 102.
        /// </summary>
        internal int NextRewardSeed() => Seed + RewardOffersCount++;

        public void TryAddPostQuestionDebug(QuestionModel question)
        {
            // Does nothing while no adder is set.
            PostQuestionAdder?.Invoke(question);
        }
    }
}
