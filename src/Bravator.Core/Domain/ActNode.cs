/*
 * One node in an act graph. It exposes its model's fields, holds its state (starting Locked), its
 * stage and its links, which Act fills in, and creates its mission lazily.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.Enums;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class ActNode
    {
        private readonly Func<MissionModel, Mission> _missionFactory;
        private Mission _mission;

        public int Id { get; }
        public int ActCode { get; }
        /// <summary>
        /// Set by Act from the longest chain of previous nodes.
        /// </summary>
        public int StageIndex { get; internal set; }
        public ActNodeModel Model { get; }
        public ActNodeModel NodeView => Model;
        public string Code => Model.Code;
        public string TitleTranslation => Model.TitleTranslation;
        public string DescriptionTranslation => Model.DescriptionTranslation;
        public bool EnabledInDemo => Model.EnabledInDemo;
        public ActNodeType Type => Model.Type;
        public MissionModel MissionModel { get; }
        /// <summary>
        /// The factory runs on first access and a non-null result is cached. A null result is not
        /// cached, so a factory that returned null is called again on the next access.
        /// </summary>
        public Mission Mission => _mission ??= MissionModel != null ? _missionFactory?.Invoke(MissionModel) : null;
        public int Seed { get; }
        public ActNodeState State { get; internal set; }
        public bool IsReopened { get; internal set; }
        public List<ActNode> NextNodes { get; } = new List<ActNode>();
        public List<ActNode> PreviousNodes { get; } = new List<ActNode>();

        public ActNode(int id, int actCode, ActNodeModel model, MissionModel missionModel, int seed, Func<MissionModel, Mission> missionFactory)
        {
            _missionFactory = missionFactory;
            Id = id;
            ActCode = actCode;
            Model = model;
            MissionModel = missionModel;
            Seed = seed;
            State = ActNodeState.Locked;
        }
    }
}
