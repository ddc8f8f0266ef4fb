/*
 * Base for the timed phases of the village-captured animation. Each Update passes the phase's
 * progress to the subclass and then counts down. Once the remaining time drops below zero, it
 * invokes the end callback.
 */
using System;

namespace SceneMain.Windows.VillageCaptured
{
	public abstract class BaseVillageCapturedWindowState : IVillageCapturedWindowState
	{
		private readonly float _timeInState;
		private readonly Action _onStateEndAction;

		private float _timeTillStateEnd;

		protected BaseVillageCapturedWindowState(float timeInState, Action onStateEndAction)
		{
			_onStateEndAction = onStateEndAction;
			_timeInState = timeInState;
			_timeTillStateEnd = timeInState;
		}

		public void Update(float deltaTime)
		{
			// Completion is computed before the countdown, so the first frame shows 0. With 2 s in
			// the state and 0.5 s left, completion is 0.75.
			float animationCompletion = (_timeInState - _timeTillStateEnd) / _timeInState;
			UpdateView(animationCompletion);
			
			_timeTillStateEnd -= deltaTime;
			if (_timeTillStateEnd < 0f)
			{
				_onStateEndAction?.Invoke();
			}
		}

		protected abstract void UpdateView(float stateCompletion);
	}
}
