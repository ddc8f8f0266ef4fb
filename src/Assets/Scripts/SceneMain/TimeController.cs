/*
 * Keeps the global game speed at the slower of two inputs: the player's choice (pause or one of
 * three speeds) and an optional required speed set by other code. Changes pass through
 * UpdatePlayerTimeState and UpdateGameSpeed into SetCurrentGameSpeed. That method pushes the
 * numeric speed to MainController and refreshes the time and pause buttons. The speed table is
 * read from the GameDataManager settings when the class is first used, so those settings must be
 * available by then.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.GameData;
using Utils;

namespace SceneMain
{
	public static class TimeController
	{
		public static bool IsPlayerOnPause => CurrentPlayerTimeState == Enums.PlayerTimeState.Pause;

		public static Enums.GameTimeState CurrentGameTimeState { get; private set; }
		public static Enums.PlayerTimeState CurrentPlayerTimeState = Enums.PlayerTimeState.SpeedX1;
		public static Enums.WorldTimeState WorldTimeState = Enums.WorldTimeState.Day;

		/// <summary>
		/// Numeric speed for each state, read once, so later changes to the settings are not picked
		/// up.
		/// </summary>
		private static readonly Dictionary<Enums.GameTimeState, float> _gameTimeSpeeds = new Dictionary<Enums.GameTimeState, float>
		{
			{ Enums.GameTimeState.Stop, GameDataManager.Instance.Settings.GameSpeedStop },
			{ Enums.GameTimeState.Pause, GameDataManager.Instance.Settings.GameSpeedPause },
			{ Enums.GameTimeState.UiPause, GameDataManager.Instance.Settings.GameSpeedUiPause },
			{ Enums.GameTimeState.SpeedX1, GameDataManager.Instance.Settings.GameSpeedX1 },
			{ Enums.GameTimeState.SpeedX2, GameDataManager.Instance.Settings.GameSpeedX2 },
			{ Enums.GameTimeState.SpeedX3, GameDataManager.Instance.Settings.GameSpeedX3 }
		};

		/// <summary>
		/// The last speed the player chose; pausing leaves it unchanged, so PlayerUnPauseGame can
		/// return to it.
		/// </summary>
		private static Enums.PlayerTimeState _playerSelectedSpeedTimeState = Enums.PlayerTimeState.SpeedX1;
		/// <summary>
		/// The speed cap imposed from outside; null means the player's choice applies unchanged.
		/// </summary>
		private static Enums.GameTimeState? _requiredGameSpeed;

		/// <summary>
		/// Resets the state fields only; it does not call MainController or refresh the buttons.
		/// </summary>
		public static void Reset()
		{
			CurrentPlayerTimeState = Enums.PlayerTimeState.SpeedX1;
			_playerSelectedSpeedTimeState = Enums.PlayerTimeState.SpeedX1;
			CurrentGameTimeState = Enums.GameTimeState.SpeedX1;
			_requiredGameSpeed = null;
			WorldTimeState = Enums.WorldTimeState.Day;
		}

		public static void SetRequiredSpeed(Enums.GameTimeState requiredGameSpeed)
		{
			_requiredGameSpeed = requiredGameSpeed;

			float requiredSpeed = _gameTimeSpeeds[requiredGameSpeed];
			// A positive cap is applied at once only if it is slower than the running speed;
			// otherwise the current speed stays until the player changes it. A cap of zero or less
			// is applied at once.
			if (requiredSpeed > 0)
			{
				if (requiredSpeed < MainController.Instance.GameSpeed)
					SetCurrentGameSpeed(requiredGameSpeed);
			}
			else
				SetCurrentGameSpeed(requiredGameSpeed);
		}

		public static void ClearRequiredSpeed()
		{
			_requiredGameSpeed = null;

			// Reapplies the player's state, so the speed returns to their choice, or stays paused
			// if they paused.
			UpdatePlayerTimeState(CurrentPlayerTimeState);
		}

		public static void PlayerPauseGame()
		{
			UpdatePlayerTimeState(Enums.PlayerTimeState.Pause);
		}

		public static void PlayerUnPauseGame()
		{
			UpdatePlayerTimeState(_playerSelectedSpeedTimeState);
		}

		public static void PlayerSetSpeedX1Game()
		{
			_playerSelectedSpeedTimeState = Enums.PlayerTimeState.SpeedX1;
			UpdatePlayerTimeState(Enums.PlayerTimeState.SpeedX1);
		}

		public static void PlayerSetSpeedX2Game()
		{
			_playerSelectedSpeedTimeState = Enums.PlayerTimeState.SpeedX2;
			UpdatePlayerTimeState(Enums.PlayerTimeState.SpeedX2);
		}

		public static void PlayerSetSpeedX3Game()
		{
			_playerSelectedSpeedTimeState = Enums.PlayerTimeState.SpeedX3;
			UpdatePlayerTimeState(Enums.PlayerTimeState.SpeedX3);
		}

		private static void UpdatePlayerTimeState(Enums.PlayerTimeState gameSpeed)
		{
			CurrentPlayerTimeState = gameSpeed;
			switch (gameSpeed)
			{
				case Enums.PlayerTimeState.SpeedX1:
					UpdateGameSpeed(Enums.GameTimeState.SpeedX1);
					break;
				case Enums.PlayerTimeState.SpeedX2:
					UpdateGameSpeed(Enums.GameTimeState.SpeedX2);
					break;
				case Enums.PlayerTimeState.SpeedX3:
					UpdateGameSpeed(Enums.GameTimeState.SpeedX3);
					break;
				case Enums.PlayerTimeState.Pause:
					// A player pause maps to Stop or Pause, depending on the player's option.
					UpdateGameSpeed(PlayerOptionsManager.Instance.FullStopGameOnPlayerPause ? Enums.GameTimeState.Stop : Enums.GameTimeState.Pause);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(gameSpeed), gameSpeed, null);
			}
		}

		private static void UpdateGameSpeed(Enums.GameTimeState newGameTimeState)
		{
			float newSpeed = _gameTimeSpeeds[newGameTimeState];
			if (_requiredGameSpeed.HasValue)
				SetCurrentGameSpeed(newSpeed < _gameTimeSpeeds[_requiredGameSpeed.Value] ? newGameTimeState : _requiredGameSpeed.Value);
			else
				SetCurrentGameSpeed(newGameTimeState);
		}

		private static void SetCurrentGameSpeed(Enums.GameTimeState requiredGameSpeed)
		{
			CurrentGameTimeState = requiredGameSpeed;

			MainController.Instance.ChangeGameSpeed(_gameTimeSpeeds[requiredGameSpeed]);
			UpdateTimeButtons();
		}

		private static void UpdateTimeButtons()
		{
			SelectMenu.TimeButton.Instance.UpdateView();
			SelectMenu.PauseButton.Instance.UpdateView();
		}
	}
}
