using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using ElsaLio.Core;
using ElsaLio.Modifier;
using ElsaLio.Util;

namespace TheAmazingGoblinsWorkshop.InGame {
	/// <summary>
	/// The phases a board moves through: looking for unzips, applying gravity, or waiting for an
	/// unpin.
	/// </summary>
	public enum BoardStatus {
		LookingUnzip,
		ApplyingGravity,
		WaitingUnpin
	}
	/// <summary>
	/// Boss expressions, used as named.
	/// </summary>
	public enum BossStatus {
		FuckYeah,
		Fuu,
		MeGusta,
		Normal,
		Smiley,
		Sweaty
	}

	/// <summary>
	/// The game board: a grid of cells of 30 px, centred on the board's position, where the
	/// factory's pieces fall and lock. A lock runs the cycle LookingUnzip (full rows unzip),
	/// ApplyingGravity (the rows above move down into the emptied ones) and, when nothing more
	/// unzips, WaitingUnpin (the next piece falls).
	/// </summary>
	public class Board : B2Object {
		#region Events

		/// <summary>
		/// Raised once for each unzipped row, so the rows cleared by one piece make a combo.
		/// </summary>
		public event UnzipHandler OnUnzip;
		public event UnzipCollectHandler OnComponentUnzip;
		public event WaitingUnpinHandler OnWaitingUnpin;
		public event ChangeAlertState OnEnterAlertState;
		public event ChangeAlertState OnExitAlertState;
		public event BoardClosedHandler OnClosed;

		#endregion Events

		#region Properties

		/// <summary>
		/// Where a piece starts: the top row, middle column.
		/// </summary>
		public Vector2 InitialCoordinates {
			get { return new Vector2(_columns / 2, 0); }
		}

		#endregion Properties

		#region Methods

		public Board(Vector2 matrixSize, TetraminoeFactory factory, IGameMode gameMode) {
			_columns = (int)matrixSize.X;
			_rows = (int)matrixSize.Y;
			_grid = new Component[_columns, _rows];
			_factory = factory;
			_gameMode = gameMode;
		}

		public override void Load() {
			SetSize(_columns * CellSize, _rows * CellSize);

			base.Load();
		}

		/// <summary>
		/// The locked parts leave the world with the board.
		/// </summary>
		public override void ExecuteAfterRemovalRoutine() {
			foreach (Component component in _grid) {
				if (component != null)
					B2Engine.Instance.GameWorld.Remove(component);
			}

			base.ExecuteAfterRemovalRoutine();
		}

		/// <summary>
		/// The top-left corner of a cell, where its part is drawn from.
		/// </summary>
		public Vector2 GetSlotPosition(Vector2 coordinate) {
			return GetPosition() - GetSize() / 2f + coordinate * CellSize;
		}

		public bool IsPossibleMoveToSlot(Vector2 coordinate) {
			return coordinate.X >= 0 && coordinate.X < _columns && coordinate.Y >= 0 && coordinate.Y < _rows
				&& _grid[(int)coordinate.X, (int)coordinate.Y] == null;
		}

		/// <summary>
		/// Sets the factory's piece falling (the factory prepares the next one). A piece that
		/// arrives while the board is paused or inactive waits; one with no room loses the game.
		/// </summary>
		public void Start() {
			_tetraminoe = _factory.GetGeneratedTetraminoe();
			_tetraminoe.SetBoard(this);

			if (_holds > 0)
				_tetraminoe.Pause();

			foreach (Vector2 coordinate in _tetraminoe.GetCoordinates()) {
				if (!IsPossibleMoveToSlot(coordinate)) {
					_gameMode.Finish(false);
					return;
				}
			}
		}

		public void Pause() {
			Hold();
		}

		public void Resume() {
			Release();
		}

		public void Deactive() {
			Hold();
		}

		public void Active() {
			Release();
		}

		/// <summary>
		/// Stops play, fades the locked parts out and raises OnClosed when the fade ends.
		/// </summary>
		public void StartClose() {
			_closing = true;
			Hold();

			foreach (Component component in _grid) {
				if (component != null) {
					B2ColorModifier fade = new B2ColorModifier(EaseType.Linear);
					fade.SetOwner(component);
					fade.Start(Color.White, Color.Transparent, _closeTime);
				}
			}

			_closeChronometer.OnMarkReached += Close;
			_closeChronometer.Start(_closeTime);
		}

		/// <summary>
		/// Locks the parts of a landed piece into their cells. A part in the top row loses the
		/// game; a piece with no room to fall locks there too.
		/// </summary>
		internal void AllocateComponents(Dictionary<Vector2, Component> components) {
			bool topReached = false;

			_tetraminoe = null;

			foreach (KeyValuePair<Vector2, Component> pair in components) {
				_grid[(int)pair.Key.X, (int)pair.Key.Y] = pair.Value;
				topReached |= pair.Key.Y == 0;
			}

			if (topReached)
				_gameMode.Finish(false);
			else
				LookUnzip();
		}

		/// <summary>
		/// Every full row leaves the grid and unzips; gravity waits until all its parts have
		/// finished unzipping.
		/// </summary>
		private void LookUnzip() {
			for (int row = 0; row < _rows; row++) {
				if (CountComponents(row) < _columns)
					continue;

				List<Component> unzipped = new List<Component>();

				for (int column = 0; column < _columns; column++) {
					Component component = _grid[column, row];

					_grid[column, row] = null;
					component.OnUnzipFinished += ProcessUnzipFinished;
					// The column seeds the part's sideways drift as it falls off.
					component.Unzip(column);
					unzipped.Add(component);
				}

				_unzipping += unzipped.Count;

				if (OnComponentUnzip != null)
					OnComponentUnzip(unzipped);

				if (OnUnzip != null)
					OnUnzip(unzipped.Count);
			}

			if (_unzipping == 0)
				WaitUnpin();
		}

		private void ProcessUnzipFinished(Component component) {
			component.OnUnzipFinished -= ProcessUnzipFinished;

			if (--_unzipping == 0)
				ApplyGravity();
		}

		/// <summary>
		/// Below the top of the stack only unzipped rows are empty, since every piece locks on
		/// something. Packing the rows that hold parts at the bottom moves the parts above down
		/// into them.
		/// </summary>
		private void ApplyGravity() {
			int targetRow = _rows - 1;

			for (int row = _rows - 1; row >= 0; row--) {
				if (CountComponents(row) == 0)
					continue;

				for (int column = 0; column < _columns; column++) {
					Component component = _grid[column, row];

					_grid[column, row] = null;
					_grid[column, targetRow] = component;

					if (component != null)
						component.SetPosition(GetSlotPosition(new Vector2(column, targetRow)));
				}

				targetRow--;
			}

			LookUnzip();
		}

		private void WaitUnpin() {
			UpdateAlertState();

			if (OnWaitingUnpin != null)
				OnWaitingUnpin();

			if (!_closing)
				Start();
		}

		/// <summary>
		/// The board is in alert while any part lies in the top quarter of the grid.
		/// </summary>
		private void UpdateAlertState() {
			bool alert = false;

			for (int row = 0; row < _rows / 4; row++)
				alert |= CountComponents(row) > 0;

			if (alert == _alert)
				return;

			_alert = alert;

			ChangeAlertState handler = alert ? OnEnterAlertState : OnExitAlertState;

			if (handler != null)
				handler();
		}

		private int CountComponents(int row) {
			int count = 0;

			for (int column = 0; column < _columns; column++) {
				if (_grid[column, row] != null)
					count++;
			}

			return count;
		}

		/// <summary>
		/// Pause, Deactive and StartClose each hold the falling piece; it falls again once every
		/// hold is released.
		/// </summary>
		private void Hold() {
			if (_holds++ == 0 && _tetraminoe != null)
				_tetraminoe.Pause();
		}

		private void Release() {
			if (--_holds == 0 && _tetraminoe != null)
				_tetraminoe.Resume();
		}

		private void Close(B2Chronometer chronometer) {
			chronometer.OnMarkReached -= Close;

			if (OnClosed != null)
				OnClosed();
		}

		#endregion Methods

		#region Attributes

		private const float CellSize = 30f;

		private readonly TimeSpan _closeTime = TimeSpan.FromSeconds(1);

		private int _columns;
		private int _rows;

		/// <summary>
		/// The locked parts, indexed [column, row]; row 0 is the top.
		/// </summary>
		private Component[,] _grid;

		private TetraminoeFactory _factory;
		private IGameMode _gameMode;
		private Tetraminoe _tetraminoe;

		private B2Chronometer _closeChronometer = new B2Chronometer();

		/// <summary>
		/// Parts still unzipping in the current LookingUnzip.
		/// </summary>
		private int _unzipping = 0;
		private int _holds = 0;
		private bool _alert = false;
		private bool _closing = false;

		#endregion Attributes
	}
}
