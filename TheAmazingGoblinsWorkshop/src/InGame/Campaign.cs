/*
 * Runs one campaign level: it builds the workshop's parts, wires their events together and moves
 * keyboard focus between the board and the request. Create must run first and builds the parts in
 * dependency order; AddContentGameWorld then puts them in the engine's world. Start shows the
 * client, and the client's OnSelectStart leads to StartGame, which starts play, registers for
 * keyboard input and connects the parts' events. Finish stops play, closes the board and, once the
 * board reports it has closed, fills a ResultData from the scoreboard, battery and request and
 * shows it. Pause and Resume act only on whichever part holds focus.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using ElsaLio.Core;
using ElsaLio.Input;
using ElsaLio.Modifier;


namespace TheAmazingGoblinsWorkshop.InGame
{
	public class Campaign: IGameMode, IB2KeyboardObserver
	{
		/// <summary>
		/// True while the board holds focus and false while the request does; ChangeFocus, Pause
		/// and Resume all branch on it, so it must stay in step with which of the two is active.
		/// </summary>
		private bool _boardActive = true;

		// Fundamental game indicator
		private ElsaLio.Core.B2Object _machinePlate;

		// Game components
		private Board _board;
		/// <summary>
		/// The factory's pieces are built from the request's necessary components, so it depends on
		/// _request.
		/// </summary>
		private TetraminoeFactory _factory;
		private Scoreboard _scoreboard;
		private Pause _pause;
		private Result _quickResult;
		private Repository _repository;
		private Request _request;
		private ElsaLio.Core.B2Object _focusIndicator;
		private B2PositionModifier _focusPositionModifier;
		private Battery _battery;
		private Boss _boss;
		private Client _client;

		// Auxiliar components
		private bool _focusLocked = false;
		/// <summary>
		/// Set by Finish and read later by ShowResults, which runs only once the board raises
		/// OnClosed.
		/// </summary>
		private bool _completed = false;
		/// <summary>
		/// Kept so UnlockFocusIndicator can stop the cue that the latest focus change started.
		/// </summary>
		private Cue _indicatorMove;

		#region IGameMode Methods
		/// <summary>
		/// Only the client is shown here; play begins in StartGame when the client raises
		/// OnSelectStart.
		/// </summary>
		public void Start ()
		{
			_client.Active ();
			_client.OnSelectStart += StartGame;
		}
		private void StartGame()
		{
			// The client is hidden first, then play starts with the board holding focus and the
			// battery running.
			_client.Deactive ();

			_board.Start ();
			_battery.Active();
			_pause.Enable ();
			_request.InitializeRecipe ();
			// Registering as an observer is what lets a released Space key reach
			// ProcessKeyboardUpdates.
			ElsaLio.Core.B2Engine.Instance.InputManager.AddKeyboardObserver (this);

			ConnectGameComponents ();
		}
		/// <summary>
		/// Reverses StartGame's pause, battery, keyboard and event wiring, so no part's events
		/// reach the scoreboard, boss or repository once play has stopped.
		/// </summary>
		public void Stop ()
		{
			_pause.Disable ();
			_battery.Deactive();
			ElsaLio.Core.B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
			DisconnectGameComponents ();
		}
		public void Finish (bool completed)
		{
			Stop ();
			// ShowResults is subscribed before StartClose is called, so the handler is already in
			// place when the board reports it has closed.
			_board.OnClosed += ShowResults;
			_board.StartClose ();
			_request.Pause ();

			if (completed)
				_boss.ChangeToFuckYeah ();
			else
				_boss.ChangeToFuu ();

			// The flag is stored because ShowResults runs later, from the board's OnClosed event,
			// and cannot receive it as an argument.
			_completed = completed;
		}
			private void ShowResults()
			{
				// Prepare complete result
				ResultData resultData = new ResultData ();
				resultData.bestCombo = _scoreboard.GetBestCombo ();
				resultData.scoreObtained = _scoreboard.GetHighestScoreObtained ();
				resultData.unzippedComponents = _scoreboard.GetHighestUnzippedComponents ();
				resultData.finalScore = _scoreboard.GetScore ();
				resultData.requestCompleted = _completed;
				resultData.batteryConsumption = _battery.GetBatteryConsumption ();
				resultData.mountCount = _request.GetMountCount ();

				// Medals are given only for a completed request; for example, 25% battery
				// consumption and a score of 38000 earn only EmployeeEconomist, while 25% and
				// 41000 earn both.
				if (_completed) {
					if (_battery.GetBatteryConsumptionPercentage () < 30)
						resultData.medals.Add (TAGWData.Medals.MedalID.EmployeeEconomist);
					if (_scoreboard.GetScore () > 40000)
						resultData.medals.Add (TAGWData.Medals.MedalID.EmployeeOfTheMonth);
				}

				_quickResult.Active (resultData);
			}
		#endregion
		#region Keyboard Processing
		public void ProcessKeyboardUpdates (B2Keyboard keyboard)
		{
			var releasedKeys = keyboard.GetReleasedKeys ();

			// The lock ignores further Space releases until the focus indicator's move finishes
			// and UnlockFocusIndicator clears it.
			if (releasedKeys.Contains (B2Keys.Space) && !_focusLocked) {
				_focusLocked = true;
				ChangeFocus();
			}
		}
		private void ChangeFocus()
		{
			Vector2 nextPosition;
			// Moving focus to the request deactivates the board and also the battery, which only
			// runs while the board has focus.
			if (_boardActive) {
				_boardActive = false;

				_board.Deactive ();
				_request.Active ();
				_battery.Deactive ();

				nextPosition = Vector2.Zero;
				// The indicator keeps its own Y and takes the target's X, so it slides only
				// sideways; with the board at (640, 380) its Y stays at 360.
				nextPosition.X = _request.GetPosition ().X;
				nextPosition.Y = _focusIndicator.GetPosition ().Y;
				// The slide lasts one second, and its end raises the modifier's OnFinished, which
				// unlocks the focus.
				_focusPositionModifier.Start (nextPosition, TimeSpan.FromSeconds (1));

				_indicatorMove = InGameSounds.Instance.FXSoundBank.GetCue ("indicatormove");
				_indicatorMove.Play ();
			}
			else {
				_boardActive = true;

				_board.Active ();
				_request.Deactive ();
				_battery.Active ();

				nextPosition = Vector2.Zero;
				nextPosition.X = _board.GetPosition ().X;
				nextPosition.Y = _focusIndicator.GetPosition ().Y;
				_focusPositionModifier.Start (nextPosition, TimeSpan.FromSeconds (1));

				_indicatorMove = InGameSounds.Instance.FXSoundBank.GetCue ("indicatormove");
				_indicatorMove.Play ();
			}
		}
		/// <summary>
		/// Called through the position modifier's OnFinished; it cuts the move sound and allows the
		/// next focus change.
		/// </summary>
		private void UnlockFocusIndicator(B2Modifier modifier)
		{
			_indicatorMove.Stop (AudioStopOptions.Immediate);
			_focusLocked = false;
		}
		#endregion
		#region Connecting and disconnecting game components
		/// <summary>
		/// Board unzip counts go to both the scoreboard and the boss, and the board's
		/// wait-for-unpin state closes the scoreboard's combo count; DisconnectGameComponents must
		/// remove exactly these handlers.
		/// </summary>
		private void ConnectGameComponents()
		{
			_board.OnUnzip += _scoreboard.AddScore;
			_board.OnUnzip += _boss.ProcessUnzipComponents;
			_board.OnWaitingUnpin += _scoreboard.FinishCounter;
			_board.OnComponentUnzip += _repository.CollectComponents;
			_board.OnEnterAlertState += _boss.ProcessEnterAlertState;
			_board.OnExitAlertState += _boss.ProcessExitAlertState;

			_request.OnMount += _boss.ProcessMountOrder;

			_pause.OnPause += Pause;
			_pause.OnResume += Resume;

			// A battery warning switches the boss to its sweaty look.
			_battery.OnBatteryWarning += _boss.ChangeToSweaty;
		}
		private void DisconnectGameComponents()
		{
			_board.OnUnzip -= _scoreboard.AddScore;
			_board.OnUnzip -= _boss.ProcessUnzipComponents;
			_board.OnWaitingUnpin -= _scoreboard.FinishCounter;
			_board.OnComponentUnzip -= _repository.CollectComponents;
			_board.OnEnterAlertState -= _boss.ProcessEnterAlertState;
			_board.OnExitAlertState -= _boss.ProcessExitAlertState;

			_request.OnMount -= _boss.ProcessMountOrder;

			_pause.OnPause -= Pause;
			_pause.OnResume -= Resume;

			_battery.OnBatteryWarning -= _boss.ChangeToSweaty;
		}
		#endregion

		/// <summary>
		/// The keyboard observer is removed so Space cannot change focus while paused; only the
		/// part with focus is paused.
		/// </summary>
		public void Pause ()
		{
			ElsaLio.Core.B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
			if (_boardActive) {
				_board.Pause ();
				// The battery is stopped only here because, when the request has focus,
				// ChangeFocus has already deactivated it.
				_battery.Deactive ();
			}
			else
				_request.Pause ();
		}
		public void Resume ()
		{
			ElsaLio.Core.B2Engine.Instance.InputManager.AddKeyboardObserver (this);
			if (_boardActive) {
				_board.Resume ();
				_battery.Active ();
			}
			else
				_request.Resume ();
		}
		#region Building
		/// <summary>
		/// The order matters: the repository takes the request, the factory reads the request's
		/// necessary components, the board takes the factory, and the focus indicator is placed
		/// from the board's position.
		/// </summary>
		public void Create()
		{
			CreateRequest ();
			CreateRepository ();
			CreateMachinePlate ();
			CreateBattery ();
			CreatePause ();
			CreateBoss ();
			CreateFactory ();
			CreateBoard ();
			CreateScoreboard ();
			CreateFocus ();
			CreateResult ();
			CreateClient ();
		}
		private void CreateRequest()
		{
			_request = new Request (this);
			_request.Load ();
		}
		private void CreateRepository()
		{
			_repository = new Repository (_request);
			_repository.Load ();
		}
		private void CreateMachinePlate()
		{
			_machinePlate = new ElsaLio.Core.B2Object ();
			_machinePlate.LoadTexture ("MachinePlate/campaignmachineplate");
			_machinePlate.SetSize (1280, 720);
			_machinePlate.SetPosition (640, 360);
			_machinePlate.SetLayer (0.5f);
		}
		private void CreateBattery()
		{
			_battery = new Battery (this);
			_battery.Load ();
		}
		private void CreatePause()
		{
			_pause = new Pause ();
			_pause.SetPosition (98, 44);
			_pause.SetSize (135, 65);
			_pause.SetLayer (0.49f);
			_pause.Load ();
		}
		/// <summary>
		/// The boss subclass comes from the current level's boss ID, and any other ID gets a plain
		/// Boss.
		/// </summary>
		private void CreateBoss()
		{
			var bossID = GameConfig.GlobalConfig.Instance.CurrentLevel.boss;
			switch (bossID) {
			case TAGWData.Bosses.BossID.Welvitec:
				_boss = new Welvitec ();
				break;
			case TAGWData.Bosses.BossID.Freelancer:
				_boss = new Freelancer ();
				break;
			default:
				_boss = new Boss ();
				break;
			}

			_boss.Load ();
		}
		private void CreateFactory()
		{
			_factory = new TetraminoeFactory (_request.NecessaryComponents);
			_factory.Load ();
		}
		private void CreateBoard()
		{
			// The board grid is 10 cells wide and 20 high.
			Vector2 matrixSize = new Vector2 (10, 20);
			_board = new Board (matrixSize, _factory, this);
			_board.SetPosition (640, 380);
			_board.SetLayer (0.99f);
			_board.Load ();
		}
		private void CreateScoreboard()
		{
			_scoreboard = new Scoreboard();
			_scoreboard.Load ();
			_scoreboard.SetPosition (255, 400);
			_scoreboard.SetLayer (0.96f);
		}
		private void CreateFocus()
		{
			_focusIndicator = new ElsaLio.Core.B2Object ();
			_focusIndicator.LoadTexture ("Campaign/" + GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation + "/focusindicator");
			_focusIndicator.SetSize (355, 720);
			// The indicator starts 20 units above the board's centre, at (640, 360) for a board at
			// (640, 380).
			_focusIndicator.SetPosition (_board.GetPosition() - Vector2.UnitY*20);
			_focusIndicator.SetLayer (0.4f);

			_focusPositionModifier = new B2PositionModifier (EaseType.BounceIn);
			_focusPositionModifier.SetOwner (_focusIndicator);
			// The modifier's end of move is what clears _focusLocked.
			_focusPositionModifier.OnFinished += UnlockFocusIndicator;
		}
		private void CreateResult()
		{
			_quickResult = new Result ();
			_quickResult.Load ();
		}
		private void CreateClient()
		{
			_client = new Client ();
			_client.Load ();
		}
		#endregion

		/// <summary>
		/// The world gets every built part, including the scoreboard, whose own addition routine
		/// adds its sub-parts.
		/// </summary>
		public void AddContentGameWorld ()
		{
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_boss);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_battery);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_focusIndicator);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_request);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_repository);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_machinePlate);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_pause);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_factory);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_board);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_scoreboard);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_quickResult);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_client);
		}
		public void Unload()
		{
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_boss);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_battery);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_focusIndicator);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_request);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_repository);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_factory);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_board);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_scoreboard);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_machinePlate);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_pause);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_quickResult);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_client);
		}
	}
}
