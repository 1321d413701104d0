/*
 * Shows a wheel icon with an "x" sign to its left and a number label giving how many components
 * are available. The sign and label are separate world objects that enter and leave the world
 * together with the counter. SetCounter changes the number and slides the label in from the left.
 */
using System;
using System.Collections.Generic;

using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Modifier;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheAmazingGoblinsWorkshop.InGame {
    public class ComponentCounter : B2Object {

        #region Counter
        /// <summary>
        /// Shown as "0" from Load until SetCounter is first called.
        /// </summary>
        private int _counter = 0;
        #endregion

        #region Graphics attibutes
        private B2Object _xSign;
        private B2Label _countLabel;
        private B2PositionModifier _positionModifier;
        #endregion

        #region Loading methods
        public override void Load() {
            LoadTexture("Repository/wheel");
            SetSize(45, 30);
            SetLayer(0.98f);

            _xSign = new B2Object();
            _xSign.SetSize(35, 30);
            // Placed 40 px left of wherever the counter sits when Load runs, so the counter's
            // position must be set before Load.
            _xSign.SetPosition(GetPosition() - 40 * Vector2.UnitX);
            _xSign.SetLayer(0.98f);
            _xSign.LoadTexture("Repository/x");

            _countLabel = new B2Label();
            _countLabel.SetLayer(0.97f);
            // Starts 3 px below the counter's position.
            _countLabel.SetPosition(GetPosition() + 3 * Vector2.UnitY);
            _countLabel.LoadFont("Repository/componentcounterfont");
            _countLabel.SetColor(90, 30, 5);
            _countLabel.Text = "0";
            // Animates the label's position with a cubic ease-out, started by each SetCounter
            // call.
            _positionModifier = new B2PositionModifier(EaseType.CubicEaseOut);
            _positionModifier.SetOwner(_countLabel);
            base.Load();
        }
        #endregion

        #region Sets and gets
        /// <summary>
        /// Gets the current counter
        /// </summary>
        public int Counter {
            get { return _counter; }
        }

        /// <summary>
        /// Sets the counter value, i.e, the number of available 
        /// components
        /// </summary>
        /// <param name="counter">New counter value</param>
        public void SetCounter(int counter) {
            // Values over 99 are dropped and the old value stays (SetCounter(100) after 99 still
            // shows 99). Negative values are accepted.
            if (counter > 99) return; //Hard limit

            _counter = counter;
            _countLabel.Text = _counter.ToString();
            // The label slides from 15 px left of the counter to the counter's own position over
            // 0.3 s. It ends at that position, not at the 3 px lower spot set in Load.
            _positionModifier.Start(GetPosition() - 15 * Vector2.UnitX, GetPosition(), TimeSpan.FromSeconds(0.3f));
        }
        #endregion

        #region Addition and removal methods
        /// <summary>
        /// The sign and label go into the world only once the counter itself has been added.
        /// </summary>
        public override void ExecuteAfterAdditionRoutine() {
            B2Engine.Instance.GameWorld.Add(_xSign);
            B2Engine.Instance.GameWorld.Add(_countLabel);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine() {
            B2Engine.Instance.GameWorld.Remove(_xSign);
            B2Engine.Instance.GameWorld.Remove(_countLabel);
            base.ExecuteAfterRemovalRoutine();
        }
        #endregion

    }
}
