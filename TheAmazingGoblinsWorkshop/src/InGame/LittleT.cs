/*
 * Defines the T-shaped tetromino as a pivot cell with three neighbours, given for each orientation
 * as grid offsets and, on the factory display, as pixel offsets 30 apart. Each direction method
 * returns four cells in the same slot order. Slot 2 is always the pivot, and slot 0 is the stem
 * pointing toward the named direction. Going Up, Right, Down, Left turns each slot a quarter turn
 * about the pivot, so slot i in one orientation becomes slot i in the next.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TAGWData.Components;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class LittleT : Tetraminoe
    {
        public LittleT(List<ComponentData> enabledComponents)
            : base (enabledComponents)
        {

        }

        protected override Vector2 GetInitialPositionCorrection()
        {
            return Vector2.UnitY;
        }

        public override void ConfigureComponentsFactoryPosition(Vector2 position)
        {
            // Same shape as the Up orientation, scaled to 30 pixels. For example, position (374,
            // 250) gives (374, 220), (344, 250), (374, 250) and (404, 250).
            Components[0].SetPosition(position - 30 * Vector2.UnitY);
            Components[1].SetPosition(position - 30 * Vector2.UnitX);
            Components[2].SetPosition(position);
            Components[3].SetPosition(position + 30 * Vector2.UnitX);
        }

        protected override Vector2[] GetUpDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coords = new Vector2[4];

            // Example with the pivot at (5, 5): (5, 4), (4, 5), (5, 5), (6, 5).
            coords[0] = coordinates - Vector2.UnitY;
            coords[1] = coordinates - Vector2.UnitX;
            coords[2] = coordinates;
            coords[3] = coordinates + Vector2.UnitX;

            return coords;
        }

        protected override Vector2[] GetRightDirectionCoordinates(Vector2 coordinates)
        { 
            Vector2[] coords = new Vector2[4];

            // The stem moves to +X. The arms, -X and +X in Up, become -Y and +Y.
            coords[0] = coordinates + Vector2.UnitX;
            coords[1] = coordinates - Vector2.UnitY;
            coords[2] = coordinates;
            coords[3] = coordinates + Vector2.UnitY;

            return coords;
        }

        protected override Vector2[] GetDownDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coords = new Vector2[4];

            // The stem points +Y. Slot 1 has moved to +X, opposite to where it sits in Up.
            coords[0] = coordinates + Vector2.UnitY;
            coords[1] = coordinates + Vector2.UnitX;
            coords[2] = coordinates;
            coords[3] = coordinates - Vector2.UnitX;

            return coords;
        }

        protected override Vector2[] GetLeftDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coords = new Vector2[4];

            // The stem points -X. One more quarter turn from here gives the Up layout back.
            coords[0] = coordinates - Vector2.UnitX;
            coords[1] = coordinates + Vector2.UnitY;
            coords[2] = coordinates;
            coords[3] = coordinates - Vector2.UnitY;

            return coords;
        }
    }
}
