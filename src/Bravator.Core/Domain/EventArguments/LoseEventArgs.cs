/*
 * Signals a lost mission under MissionEvent.Lose and carries the BravatorBossModel given to the
 * constructor, stored without a null check.
 */
using System;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.EventArguments
{
    public class LoseEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.Lose;

        public BravatorBossModel MissionBossModel { get; }

        public LoseEventArgs(BravatorBossModel missionBossModel)
        {
            MissionBossModel = missionBossModel;
        }
    }
}
