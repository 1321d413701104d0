/*
 * Defines the four layouts of one four-cell piece, both as pixel positions for its display before
 * play and as grid coordinates for each facing. Every layout keeps the pivot at index 2 and the
 * offset cell at index 0, so index k names the same block in every facing. Each facing follows
 * from the previous one, in the order Up, Right, Down, Left, by turning every offset (dx, dy) into
 * (-dy, dx). For example, the Up offset (-1, -1) becomes (1, -1) in Right.
 */
using System.Collections.Generic;
using ElsaLio.Core;
using Microsoft.Xna.Framework;
using TAGWData.Components;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class LeftT : Tetraminoe
    {
        public LeftT(List<ComponentData> enabledComponents)
            : base(enabledComponents) { }

        #region Tetraminoe 
        protected override Vector2 GetInitialPositionCorrection()
        {
            // Shifts the spawn down one cell, so the cell above the pivot stays on the grid.
            return Vector2.UnitY;
        }
        /// <summary>
        /// Lays out the Up shape at 30 pixels per cell: a column of three with the extra block
        /// beside the top one, at minus 30 on both axes.
        /// </summary>
        public override void ConfigureComponentsFactoryPosition(Vector2 position)
        {
            Components[0].SetPosition(position - 30 * Vector2.One);
            Components[1].SetPosition(position - 30 * Vector2.UnitY);
            Components[2].SetPosition(position);
            Components[3].SetPosition(position + 30 * Vector2.UnitY);
        }

        /// <summary>
        /// For pivot (5, 5) this gives (4, 4), (5, 4), (5, 5), (5, 6), the same shape as the
        /// factory layout in cell units.
        /// </summary>
        protected override Vector2[] GetUpDirectionCoordinates(Vector2 coordinates)
        {
            var coords = new Vector2[4];
            coords[0] = coordinates - Vector2.One;
            coords[1] = coordinates - Vector2.UnitY;
            coords[2] = coordinates;
            coords[3] = coordinates + Vector2.UnitY;
            return coords;
        }
        protected override Vector2[] GetRightDirectionCoordinates(Vector2 coordinates)
        {
            var coords = new Vector2[4];
            coords[0] = coordinates + new Vector2(1, -1);
            coords[1] = coordinates + Vector2.UnitX;
            coords[2] = coordinates;
            coords[3] = coordinates - Vector2.UnitX;
            return coords;
        }
        protected override Vector2[] GetDownDirectionCoordinates(Vector2 coordinates)
        {
            var coords = new Vector2[4];
            coords[0] = coordinates + Vector2.One;
            coords[1] = coordinates + Vector2.UnitY;
            coords[2] = coordinates;
            coords[3] = coordinates - Vector2.UnitY;
            return coords;
        }
        protected override Vector2[] GetLeftDirectionCoordinates(Vector2 coordinates)
        {
            var coords = new Vector2[4];
            coords[0] = coordinates + new Vector2(-1, 1);
            coords[1] = coordinates - Vector2.UnitX;
            coords[2] = coordinates;
            coords[3] = coordinates + Vector2.UnitX;
            return coords;
        }
        #endregion
    }
}
