/*
 * Describes one four-block piece. For each of four facings it returns the grid cells of its blocks
 * around a pivot cell, and it places the four components in pixels around a display position. The
 * facing methods override hooks of the Tetraminoe base class, which receives the list of enabled
 * components.
 */
using System.Collections.Generic;

using ElsaLio.Core;

using Microsoft.Xna.Framework;

using TAGWData.Components;

namespace TheAmazingGoblinsWorkshop.InGame {
    public class LeftZ : Tetraminoe {

        public LeftZ(List<ComponentData> enabledComponents) : base(enabledComponents) {

        }

        /// <summary>
        /// Blocks sit 30 pixels apart across and 15 above or below the centre. For position
        /// (100,100) they land at (70,85), (100,85), (100,115) and (130,115).
        /// </summary>
        public override void ConfigureComponentsFactoryPosition(Vector2 position) {
            Components[0].SetPosition(position - new Vector2(30, 15));
            Components[1].SetPosition(position - 15 * Vector2.UnitY);
            Components[2].SetPosition(position + 15 * Vector2.UnitY);
            Components[3].SetPosition(position + new Vector2(30, 15));
        }
        
        /// <summary>
        /// Block 1 is the pivot. With pivot (5,5) the cells are (4,5), (5,5), (5,6) and (6,6).
        /// </summary>
        protected override Vector2[] GetUpDirectionCoordinates(Vector2 coordinates) {
            Vector2[] coords = new Vector2[4];

            coords[0] = coordinates - Vector2.UnitX;
            coords[1] = coordinates;
            coords[2] = coordinates + Vector2.UnitY;
            coords[3] = coordinates + Vector2.One;

            return coords;
        }

        /// <summary>
        /// Block 2 is the pivot here. With pivot (5,5) the cells are (6,4), (6,5), (5,5) and (5,6),
        /// which is the up layout turned a quarter.
        /// </summary>
        protected override Vector2[] GetRightDirectionCoordinates(Vector2 coordinates) {
            Vector2[] coords = new Vector2[4];

            coords[0] = coordinates + new Vector2(1, -1);
            coords[1] = coordinates + Vector2.UnitX;
            coords[2] = coordinates;
            coords[3] = coordinates + Vector2.UnitY;

            return coords;
        }

        /// <summary>
        /// These are the cells of the up layout in reverse block order. With pivot (5,5) block 0 is
        /// (6,6) and block 3 is (4,5).
        /// </summary>
        protected override Vector2[] GetDownDirectionCoordinates(Vector2 coordinates) {
            Vector2[] coords = new Vector2[4];

            coords[0] = coordinates + Vector2.One;
            coords[1] = coordinates + Vector2.UnitY;
            coords[2] = coordinates;
            coords[3] = coordinates - Vector2.UnitX;

            return coords;
        }

        /// <summary>
        /// The right layout's cells, with the block order reversed.
        /// </summary>
        protected override Vector2[] GetLeftDirectionCoordinates(Vector2 coordinates) {
            Vector2[] coords = new Vector2[4];

            coords[0] = coordinates + Vector2.UnitY;
            coords[1] = coordinates;
            coords[2] = coordinates + Vector2.UnitX;
            coords[3] = coordinates + new Vector2(1, -1);

            return coords;
        }

    }
}
