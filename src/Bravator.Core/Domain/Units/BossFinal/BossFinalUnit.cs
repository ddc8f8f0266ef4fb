using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BossFinal
{
    public class BossFinalUnit : BaseBossUnit
    {
        private const float DefaultPathStepTime = 1f;
        private bool _finished;

        public BossFinalUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position) : base(data, bossModel, position)
        {
            PathStepTime = bossModel?.Settings != null && bossModel.Settings.TryGetValue("FinalPathStepTime", out var text)
                && float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value)
                ? value
                : DefaultPathStepTime;
        }

        public event EventHandler OnCurseUsed;
        public event EventHandler OnPortalCreated;
        public event EventHandler<BossFinalWalkEventArgs> OnStartWalking;

        public float PathStepTime { get; }

        public void EndWalk()
        {
            ChangeState(CreateState(Activity));
        }

        public void FinishChangePhase()
        {
            _finished = true;
            ChangeState(CreateState(Activity));
        }

        protected override IState CreateState(UnitActivity activity)
        {
            if (_finished)
            {
                return new UnitState<BossFinalStateCode>(BossFinalStateCode.Finish);
            }

            return new UnitState<BossFinalStateCode>(IsAwake && activity == UnitActivity.Fighting ? BossFinalStateCode.RuneToptCast : BossFinalStateCode.Inactive);
        }
    }
}
