/*
 * Defines the straight piece, four components in a line. For display at the factory it stacks them
 * vertically, 30 px apart and centred on a point. For the grid it gives the four cell coordinates
 * in each orientation around a pivot cell, with each array indexed to match Components.
 */
using System.Collections.Generic;

using TAGWData.Components;

using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.InGame {
    ///<summary>
    ///Straight Tetraminoe class
    ///</summary>
    public class Straight : Tetraminoe {
        public Straight(List<ComponentData> enabledComponents)
            : base(enabledComponents) {
        }

        #region Implemented methods
        public override void ConfigureComponentsFactoryPosition(Vector2 position) {
            // Offsets are -45, -15, +15 and +45 on Y. For position (100, 200) this gives Y values
            // 155, 185, 215 and 245.
            Components[0].SetPosition(position - 45 * Vector2.UnitY);
            Components[1].SetPosition(position - 15 * Vector2.UnitY);
            Components[2].SetPosition(position + 15 * Vector2.UnitY);
            Components[3].SetPosition(position + 45 * Vector2.UnitY);
        }

        protected override Vector2 GetInitialPositionCorrection() {
            // One grid step along Y is this piece's initial position correction for the base
            // class.
            return Vector2.UnitY;
        }

        /// <summary>
        /// The pivot is index 1, covering Y-1 to Y+2. For pivot (5, 5) the cells are (5,4), (5,5),
        /// (5,6) and (5,7).
        /// </summary>
        protected override Vector2[] GetUpDirectionCoordinates(Vector2 coordinates) {
            Vector2[] positions = new Vector2[4];
            positions[0] = coordinates - Vector2.UnitY;
            positions[1] = coordinates;
            positions[2] = coordinates + Vector2.UnitY;
            positions[3] = coordinates + 2 * Vector2.UnitY;

            return positions;
        }

        /// <summary>
        /// The pivot is index 1; the cells run from X+1 down to X-2.
        /// </summary>
        protected override Vector2[] GetRightDirectionCoordinates(Vector2 coordinates) {
            Vector2[] positions = new Vector2[4];
            positions[0] = coordinates + Vector2.UnitX;
            positions[1] = coordinates;
            positions[2] = coordinates - Vector2.UnitX;
            positions[3] = coordinates - 2 * Vector2.UnitX;

            return positions;
        }

        /// <summary>
        /// Covers the same cells as the up direction in reverse order, with the pivot at index 2.
        /// </summary>
        protected override Vector2[] GetDownDirectionCoordinates(Vector2 coordinates) {
            Vector2[] positions = new Vector2[4];
            positions[0] = coordinates + 2 * Vector2.UnitY;
            positions[1] = coordinates + Vector2.UnitY;
            positions[2] = coordinates;
            positions[3] = coordinates - Vector2.UnitY;

            return positions;
        }

        /// <summary>
        /// Covers the same cells as the right direction in reverse order, with the pivot at index
        /// 2.
        /// </summary>
        protected override Vector2[] GetLeftDirectionCoordinates(Vector2 coordinates) {
            Vector2[] positions = new Vector2[4];
            positions[0] = coordinates - 2 * Vector2.UnitX;
            positions[1] = coordinates - Vector2.UnitX;
            positions[2] = coordinates;
            positions[3] = coordinates + Vector2.UnitX;

            return positions;
        }
        #endregion
    }
}
