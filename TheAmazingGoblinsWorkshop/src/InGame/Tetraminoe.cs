/*
 * The base of the falling pieces: four components with a grid coordinate and a direction.
 * Subclasses supply each direction's cell offsets, and this class maps cells to board slot
 * positions and checks moves against the board. The constructor picks random component kinds,
 * creates the down, side and turn behaviors, and adds the components to the game world. SetBoard
 * then places the piece and starts the behaviors; it must come before any move, since _board is
 * read there. UnpinComponents hands the components to the board keyed by cell and stops all
 * behaviors.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using ElsaLio.Core;

using TAGWData.Components;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame {
	public class Tetraminoe {
		#region Properties
		
		protected Component[] Components { get { return _components; } }
		
		public Vector2 Coordinate {
			get { return _coordinate; }

			set {
				_coordinate = value;
			}
		}

		protected Board Board { get { return _board; } }

		protected TetraminoeDirection Direction { 
			get { return _direction; } 
		
			set { _direction = value; }
		}

		#endregion Properties

		#region Methods
		
		protected Tetraminoe(List<ComponentData> enabledComponents) {
			// The static counter is added to the tick-based seed so that pieces built within the
			// same tick get different sequences; for TickCount 5000 and count 3 the seed is 5003.
			count++;

			int randomSeed = Environment.TickCount;

			Random random = new Random(randomSeed + count);

			int maxCount = enabledComponents.Count;

			for (int i = 0; i < 4; i++) {
				// The upper bound is exclusive, so every enabled component can be picked; with an
				// empty list the lookup at index 0 throws.
				int toPickIndex = random.Next(0, maxCount);

				_components[i] = Component.CreateComponent(enabledComponents[toPickIndex]);
				_components[i].SetLayer(0.96f);

				_components[i].SetSize(30, 30);
			}

			_tetrisDownBehavior = new TetrisDownBehavior(this);
			_moveBehavior = new MoveRightLeftBehavior(this);
			_turnBehavior = new TetrisTurnBehavior(this);

			RegisterComponents();
		}

		public static Tetraminoe CreateTetraminoe(TetraminoeType type, List<ComponentData> enabledComponents) {
			switch (type) {
				case TetraminoeType.LeftT: {
					return new LeftT(enabledComponents);
				}

				case TetraminoeType.LeftZ: {
					return new LeftZ(enabledComponents);
				}

				case TetraminoeType.LittleT: {
					return new LittleT(enabledComponents);
				}

				case TetraminoeType.RightT: {
					return new RightT(enabledComponents);
				}

				case TetraminoeType.RightZ: {
					return new RightZ(enabledComponents);
				}

				case TetraminoeType.Square: {
					return new Square(enabledComponents);
				}

				case TetraminoeType.Straight: {
					return new Straight(enabledComponents);
				}
			}

			// Any other type value yields null.
			return null;
		}

		public void Pause() {
			_turnBehavior.Pause();
			_moveBehavior.Pause();
			_tetrisDownBehavior.Pause();
		}

		public void Resume() {
			_turnBehavior.Resume();
			_moveBehavior.Resume();
			_tetrisDownBehavior.Resume();
		}

		internal void SetBoard(Board board) {
			_board = board;

			// The start cell is the board's initial cell plus a per-shape correction, which is
			// zero unless overridden.
			_coordinate = _board.InitialCoordinates + GetInitialPositionCorrection();

			_tetrisDownBehavior.Start();
			_moveBehavior.Start();
			_turnBehavior.Start();

			// Switched to a top-left origin before positions are taken from board slots.
			foreach (Component component in _components) {
				component.SetDrawingOrigin(DrawingOrigin.TopLeft);
			}

			ConfigureComponentsPosition();
		}

		protected virtual Vector2 GetInitialPositionCorrection() {
			return Vector2.Zero;
		}

		public virtual void ConfigureComponentsFactoryPosition(Vector2 position) { }

		/// <summary>
		/// Component i always goes to cell i of the current direction's layout, so the order of
		/// each direction's array decides which component sits where.
		/// </summary>
		protected void ConfigureComponentsPosition() {
			Vector2[] coordinates = GetCoordinates();

			for (int i = 0; i < 4; i++) {
				Vector2 slotPosition = this.Board.GetSlotPosition(coordinates[i]);

				Components[i].SetPosition(slotPosition);
			}
		}

		protected virtual void RegisterComponents() {
			foreach (Component component in _components) {
				B2Engine.Instance.GameWorld.Add(component);
			}
		}

		protected internal Vector2[] GetCoordinates() {
			return GetCoordinates(Coordinate);
		}

		protected Vector2[] GetCoordinates(Vector2 coordinate) {
			return GetCoordinates(coordinate, _direction);
		}

		/// <summary>
		/// A direction that matches no case leaves four zero cells.
		/// </summary>
		protected Vector2[] GetCoordinates(Vector2 coordinate, TetraminoeDirection direction) {
			Vector2[] coordinates = new Vector2[4];

			switch (direction) {
				case TetraminoeDirection.Up: {
					coordinates = GetUpDirectionCoordinates(coordinate);

					break;
				}

				case TetraminoeDirection.Right: {
					coordinates = GetRightDirectionCoordinates(coordinate);

					break;
				}

				case TetraminoeDirection.Left: {
					coordinates = GetLeftDirectionCoordinates(coordinate);

					break;
				}

				case TetraminoeDirection.Down: {
					coordinates = GetDownDirectionCoordinates(coordinate);

					break;
				}
			}

			return coordinates;
		}

		/// <summary>
		/// Shapes replace these layouts; the base gives four zero cells.
		/// </summary>
		protected virtual Vector2[] GetUpDirectionCoordinates(Vector2 coordinate) {
			return new Vector2[4] {
				Vector2.Zero,
				Vector2.Zero,
				Vector2.Zero,
				Vector2.Zero
			};
		}

		protected virtual Vector2[] GetRightDirectionCoordinates(Vector2 coordinate) {
			return new Vector2[4] {
				Vector2.Zero,
				Vector2.Zero,
				Vector2.Zero,
				Vector2.Zero
			};
		}

		protected virtual Vector2[] GetDownDirectionCoordinates(Vector2 coordinate) {
			return new Vector2[4] {
				Vector2.Zero,
				Vector2.Zero,
				Vector2.Zero,
				Vector2.Zero
			};
		}

		protected virtual Vector2[] GetLeftDirectionCoordinates(Vector2 coordinate) {
			return new Vector2[4] {
				Vector2.Zero,
				Vector2.Zero,
				Vector2.Zero,
				Vector2.Zero
			};
		}

		internal void MoveDown() {
			// Tests the layout one row lower. On success the piece moves and the fall continues;
			// otherwise the down behavior is told the piece has touched ground.
			Vector2[] nextCoordinates = GetCoordinates(Coordinate + Vector2.UnitY);

			if (CanMoveToCoordinates(nextCoordinates)) {
				_coordinate += Vector2.UnitY;

				ConfigureComponentsPosition();

				_tetrisDownBehavior.ProcessFall();
			
			}

			else {
				_tetrisDownBehavior.ProcessGroundTouch();

			}
				
		}

		internal void MoveLeft() {
			Vector2[] nextCoordinates = GetCoordinates(Coordinate - Vector2.UnitX);

			if (CanMoveToCoordinates(nextCoordinates)) {
				_coordinate -= Vector2.UnitX;

				ConfigureComponentsPosition();

			}
		}

		internal void MoveRight() {
			Vector2[] nextCoordinates = GetCoordinates(Coordinate + Vector2.UnitX);

			if (CanMoveToCoordinates(nextCoordinates)) {
				_coordinate += Vector2.UnitX;

				ConfigureComponentsPosition();
				
			}
		}

		/// <summary>
		/// Every cell must be allowed; the first refused cell ends the check.
		/// </summary>
		private bool CanMoveToCoordinates(Vector2[] coordinates) {
			foreach (Vector2 coordinate in coordinates) {
				if (!_board.IsPossibleMoveToSlot(coordinate)) {
					return false;

				}
			}

			return true;
		}

		internal void TurnLeft() {
			// Direction steps by its integer value and wraps, so index 0 turning left becomes 3
			// and index 3 turning right becomes 0. The turn is tested in place with no sideways
			// adjustment; if it is blocked, nothing changes and no sound plays.
			int directionIndex = (int)_direction;

			directionIndex--;

			if (directionIndex <= -1)
				directionIndex = 3;

			TetraminoeDirection newDirection = (TetraminoeDirection)directionIndex;

			Vector2[] nextCoordinates = GetCoordinates(_coordinate, newDirection);
			if (CanMoveToCoordinates(nextCoordinates)) {
				InGameSounds.Instance.FXSoundBank.PlayCue("tetraminoeturn");
				_direction = newDirection;

				ConfigureComponentsPosition();
			}
		}

		internal void TurnRight() {
			int directionIndex = (int)_direction;

			directionIndex++;

			if (directionIndex >= 4)
				directionIndex = 0;

			TetraminoeDirection newDirection = (TetraminoeDirection)directionIndex;

			Vector2[] nextCoordinates = GetCoordinates(_coordinate, newDirection);
			if (CanMoveToCoordinates(nextCoordinates)) {
				InGameSounds.Instance.FXSoundBank.PlayCue("tetraminoeturn");
				_direction = newDirection;

				ConfigureComponentsPosition();
			}
		}

		internal void UnpinComponents() {
			Dictionary<Vector2, Component> componentDictionary = new Dictionary<Vector2, Component>();

			Vector2[] coordinates = GetCoordinates();

			_moveBehavior.Stop();

			for (int i = 0; i < 4; i++) {
				// Dictionary.Add throws on a repeated key, so the four cells must be distinct.
				componentDictionary.Add(coordinates[i], _components[i]);
			}

			_board.AllocateComponents(componentDictionary);

			// Unload sets the behaviors to null, so Pause, Resume and MoveDown must not be called
			// on this piece afterwards.
			Unload();
		}

		private void Unload() {
			_turnBehavior.Stop();
			_moveBehavior.Stop();
			_tetrisDownBehavior.Stop();

			_turnBehavior = null;
			_moveBehavior = null;
			_tetrisDownBehavior = null;
		}

		#endregion Methods

		#region Attributes
		private Board _board;

		/// <summary>
		/// Starts at the enum's zero value, which is the index TurnLeft and TurnRight wrap around.
		/// </summary>
		private TetraminoeDirection _direction;

		private TetrisDownBehavior _tetrisDownBehavior;
		private MoveRightLeftBehavior _moveBehavior;
		private TetrisTurnBehavior _turnBehavior;

		private Component[] _components = new Component[4];

		private Vector2 _coordinate = Vector2.Zero;

		/// <summary>
		/// Shared across all pieces and only ever incremented.
		/// </summary>
		private static int count = 0;
		#endregion Attributes
	}
}
