/*
 * A 2x2 piece: every direction returns the same four cells, only reassigned among the components,
 * so rotating never changes the footprint. Each turn moves each component one corner clockwise.
 * For example, component 0 sits at (0,0), (1,0), (1,1) and (0,1) for Up, Right, Down and Left.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using TAGWData.Components;

namespace TheAmazingGoblinsWorkshop.InGame {
	public class Square : Tetraminoe {
		#region Methods
		
		public Square(List<ComponentData> enabledComponents) : base(enabledComponents) {

		}

		public override void ConfigureComponentsFactoryPosition(Vector2 position) {
			// Places the components 15 px diagonally around position; for (100,100) they land at
			// (85,85), (115,85), (85,115) and (115,115).
			Components[0].SetPosition(position - 15f * Vector2.One);
			Components[1].SetPosition(position + 15f * new Vector2(1, -1));
			Components[2].SetPosition(position + 15f * new Vector2(-1, 1));
			Components[3].SetPosition(position + 15f * Vector2.One);
		}

		/// <summary>
		/// Offsets are in grid cells with Y growing downward, since MoveDown adds UnitY.
		/// </summary>
		protected override Vector2[] GetUpDirectionCoordinates(Vector2 coordinates) {
			Vector2[] coords = new Vector2[4];

			coords[0] = coordinates;
			coords[1] = coordinates + Vector2.UnitX;
			coords[2] = coordinates + Vector2.UnitY;
			coords[3] = coordinates + Vector2.One;

			return coords;
		}

		protected override Vector2[] GetRightDirectionCoordinates(Vector2 coordinates) {
			Vector2[] coords = new Vector2[4];

			coords[0] = coordinates + Vector2.UnitX;
			coords[1] = coordinates + Vector2.One;
			coords[2] = coordinates;
			coords[3] = coordinates + Vector2.UnitY;

			return coords;
		}

		protected override Vector2[] GetDownDirectionCoordinates(Vector2 coordinates) {
			Vector2[] coords = new Vector2[4];

			coords[0] = coordinates + Vector2.One;
			coords[1] = coordinates + Vector2.UnitY;
			coords[2] = coordinates + Vector2.UnitX;
			coords[3] = coordinates;

			return coords;
		}

		protected override Vector2[] GetLeftDirectionCoordinates(Vector2 coordinates) {
			Vector2[] coords = new Vector2[4];

			coords[0] = coordinates + Vector2.UnitY;
			coords[1] = coordinates;
			coords[2] = coordinates + Vector2.One;
			coords[3] = coordinates + Vector2.UnitX;

			return coords;
		}

		#endregion Methods
	}
}
