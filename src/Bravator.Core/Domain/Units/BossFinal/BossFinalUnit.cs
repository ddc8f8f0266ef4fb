using System;
using System.Collections.Generic;
using System.Globalization;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BossFinal
{
    // The final boss awakes in its castle (WaitForWait). There, each night, its cast fills over its cast time and it casts
    // by turns a portal (OnPortalCreated: its wave part's bravators come out again) and a curse (its cast card goes into the
    // player's draw deck). At the first dawn it leaves its castle (RuneToptCast); once its view has shown that
    // (FinishChangePhase), it walks (Finish): every cast time, FinalPathStepLength points toward the castle, FinalPathStepTime
    // a point, walked by its view until EndWalk.
    public class BossFinalUnit : BaseBossUnit
    {
        private readonly PlayerDeckService _playerDeckService;
        private readonly int _pathStepLength;
        private BossFinalStateCode _phase = BossFinalStateCode.WaitForWait;
        private bool _isNight;
        private bool _walking;
        private int _casts;
        private float _time;

        public BossFinalUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position, PlayerDeckService playerDeckService,
            MissionMessenger missionMessenger) : base(data, bossModel, position)
        {
            _playerDeckService = playerDeckService;
            PathStepTime = float.Parse(bossModel.Settings["FinalPathStepTime"], CultureInfo.InvariantCulture);
            _pathStepLength = int.Parse(bossModel.Settings["FinalPathStepLength"], CultureInfo.InvariantCulture);
            missionMessenger.OnNightStarted += (_, _) => _isNight = true;
            missionMessenger.OnDayStarted += (_, _) =>
            {
                _isNight = false;
                if (IsAwake && AliveState == Enums.AliveState.Alive && _phase == BossFinalStateCode.WaitForWait)
                {
                    SetPhase(BossFinalStateCode.RuneToptCast);
                }
            };
        }

        public event EventHandler OnCurseUsed;
        public event EventHandler OnPortalCreated;
        public event EventHandler<BossFinalWalkEventArgs> OnStartWalking;

        public float PathStepTime { get; }
        private float CastSec => Mathf.Max(1f, ((BravatorModel)Data).CastTimeSec);

        public void EndWalk()
        {
            _walking = false;
        }

        public void FinishChangePhase()
        {
            SetPhase(BossFinalStateCode.Finish);
        }

        public override void Tick(float deltaTime, UnitWorld world)
        {
            if (!IsAwake || AliveState != Enums.AliveState.Alive || IsDisposing)
            {
                return;
            }

            if (_phase == BossFinalStateCode.WaitForWait && _isNight)
            {
                _time += deltaTime;
                CastingProgressChanged(Mathf.Min(1f, _time / CastSec));
                if (_time >= CastSec)
                {
                    _time = 0f;
                    Cast();
                }
            }
            else if (_phase == BossFinalStateCode.Finish && !_walking && Location != Point.Center)
            {
                _time += deltaTime;
                if (_time >= CastSec)
                {
                    _time = 0f;
                    Walk();
                }
            }
        }

        protected override IState CreateState(UnitActivity activity)
        {
            return new UnitState<BossFinalStateCode>(IsAwake ? _phase : BossFinalStateCode.Inactive);
        }

        private void Cast()
        {
            if (_casts++ % 2 == 0)
            {
                OnPortalCreated?.Invoke(this, EventArgs.Empty);
                return;
            }

            _playerDeckService.AddCardToDrawDeck(((BravatorModel)Data).CastCardCode, false, Location);
            OnCurseUsed?.Invoke(this, EventArgs.Empty);
        }

        // Each point a tile nearer the castle, along the farther axis first.
        private void Walk()
        {
            var path = new HashSet<Point>();
            var location = Location;
            while (path.Count < _pathStepLength && location != Point.Center)
            {
                location = Math.Abs(location.X) >= Math.Abs(location.Y)
                    ? new Point(location.X - Math.Sign(location.X), location.Y)
                    : new Point(location.X, location.Y - Math.Sign(location.Y));
                path.Add(location);
            }

            _walking = true;
            OnStartWalking?.Invoke(this, new BossFinalWalkEventArgs(path));
        }

        private void SetPhase(BossFinalStateCode phase)
        {
            _phase = phase;
            _time = 0f;
            ChangeState(CreateState(Activity));
        }
    }
}
