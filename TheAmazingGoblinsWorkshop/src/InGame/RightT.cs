/*
 * Defines one four-cell tetromino: a vertical column of three cells with a fourth cell diagonally
 * above and to the right of the middle one. It supplies factory pixel positions and grid
 * coordinates for each of the four facing directions. Component index 2 is always the given
 * coordinates, so rotation pivots on it. Each direction's layout is the previous one rotated a
 * quarter turn with y pointing down: (1,-1) becomes (1,1), then (-1,1), then (-1,-1).
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TAGWData.Components;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class RightT : Tetraminoe
    {
        public RightT(List<ComponentData> enabledComponents)
            : base(enabledComponents)
        { }

        /// <summary>
        /// Shifts the initial placement one grid cell down, in the +y direction.
        /// </summary>
        protected override Vector2 GetInitialPositionCorrection()
        {
            return Vector2.UnitY;
        }

        /// <summary>
        /// Uses 30 pixels per cell and follows the same component order as
        /// GetUpDirectionCoordinates, so the factory preview matches the up orientation.
        /// </summary>
        public override void ConfigureComponentsFactoryPosition(Vector2 position)
        {
            Components[0].SetPosition(position + 30 * new Vector2(1, -1));
            Components[1].SetPosition(position - 30 * Vector2.UnitY);
            Components[2].SetPosition(position);
            Components[3].SetPosition(position + 30 * Vector2.UnitY);
        }

        protected override Vector2[] GetUpDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coords = new Vector2[4];

            // Components 0 and 1 keep the same roles in every direction, so a given component
            // index always refers to the same physical cell.
            coords[0] = coordinates + new Vector2(1, -1);
            coords[1] = coordinates - Vector2.UnitY;
            coords[2] = coordinates;
            coords[3] = coordinates + Vector2.UnitY;

            return coords;
        }

        protected override Vector2[] GetRightDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coords = new Vector2[4];

            // Right orientation: the up layout turned a quarter turn, which makes the column
            // horizontal with the extra cell below and to the right.
            coords[0] = coordinates + Vector2.One;
            coords[1] = coordinates + Vector2.UnitX;
            coords[2] = coordinates;
            coords[3] = coordinates - Vector2.UnitX;

            return coords;
        }

        protected override Vector2[] GetDownDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coords = new Vector2[4];

            coords[0] = coordinates + new Vector2(-1, 1);
            coords[1] = coordinates + Vector2.UnitY;
            coords[2] = coordinates;
            coords[3] = coordinates - Vector2.UnitY;

            return coords;
        }

        protected override Vector2[] GetLeftDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coords = new Vector2[4];

            coords[0] = coordinates - Vector2.One;
            coords[1] = coordinates - Vector2.UnitX;
            coords[2] = coordinates;
            coords[3] = coordinates + Vector2.UnitX;

            return coords;
        }
    }
}
