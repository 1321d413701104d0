/*
 * Draws the score wheel and a right-aligned label holding the running total, and replays a short
 * slide of the label whenever points are added. The label is a separate game-world object, added
 * and removed alongside this one.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.Common;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class ScoreValue : B2Object
    {
        private int _score = 0;
        private B2Label _label;

        private WheelBehavior _wheelBehavior;

        private readonly Color _labelColor = new Color(90, 50, 0);

        public override void Load()
        {
            LoadTexture("Score/scorewheel");
            SetSize(480, 60);
            SetPosition(300, 433);
            SetLayer(0.99f);

            _label = new B2Label();
            _label.LoadFont("Score/scorefont");
            _label.SetLayer(0.98f);
            _label.SetColor(_labelColor);
            _label.Alignment = TextAlignment.Right;
            _label.SetPosition(new Vector2(450, 433));
            _label.Text = 0.ToString();

            // The label slides from 17 pixels below up to its resting spot at (450, 433). With
            // IsToComeback false, the wheel stops there instead of sliding back.
            _wheelBehavior = new WheelBehavior(_label, new Vector2(450, 450), new Vector2(450, 433));
            _wheelBehavior.IsToComeback = false;

            base.Load();
        }


        public int Score
        {
            get { return _score; }
        }

        public void Count(int scoreGained)
        {
            // A zero gain changes nothing and plays no animation. Otherwise, for example, 120 plus
            // 30 shows 150 and restarts the slide, even if the previous slide is still running.
            if (scoreGained == 0) return;

            _score += scoreGained;
            _label.Text = _score.ToString();

            _wheelBehavior.Start();
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_label);

            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_label);

            // Close clears the modifier's owner, so it no longer moves the removed label.
            _wheelBehavior.Close();

            base.ExecuteAfterRemovalRoutine();
        }
    }
}
