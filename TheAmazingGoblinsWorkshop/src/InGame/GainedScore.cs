/*
 * Keeps a running count of components and shows it on a score wheel with two animated labels.
 * StartCount adds components to the open count, takes the latest combo value and spins the count
 * label. CloseCount turns the count into the last score, updates the record values and zeroes the
 * count. When the count wheel stops, HideLabel checks whether the count was closed in the
 * meantime; if so, it spins a second label showing the final score. The two labels are separate
 * world objects, so they are added and removed along with this one.
 */
using System.Collections.Generic;
using ElsaLio.Core;
using ElsaLio.Graphics;
using Microsoft.Xna.Framework;
using TheAmazingGoblinsWorkshop.Common;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class GainedScore : B2Object
    {
        /// <summary>
        /// Unused before any count and after the result has been shown, Open between StartCount and
        /// CloseCount, Closed from CloseCount until the count wheel next stops.
        /// </summary>
        protected enum CountStatus { Unused, Open, Closed }

        private CountStatus _status = CountStatus.Unused;

        private B2Label _label;
        private B2Label _resultLabel;
        private WheelBehavior _wheelBehavior;
        private WheelBehavior _resultWheelBehavior; 

        /// <summary>
        /// Summed over every StartCount until CloseCount, while _comboValue is replaced by each
        /// call instead.
        /// </summary>
        private int _unzippedComponents = 0;
        private int _comboValue = 0;
        
        private int _lastGainedScore = 0;

        private int _highestGainedScore = 0;
        private int _highestUnzippedComponents = 0;

        private readonly Color _labelColor = new Color( 90, 50, 0);
        private readonly int _scorePerComponent = 100;

        public override void Load()
        {
            LoadTexture("Score/scorewheel");
            SetSize(240, 65);
            SetPosition( 395, 365);
            SetLayer(0.99f);

            _label = new B2Label();
            _label.LoadFont("Score/scorefont");
            _label.SetLayer(0.98f);
            _label.SetColor(_labelColor);
            _label.Alignment = TextAlignment.Right;
            _label.Hide();

            _resultLabel = new B2Label();
            _resultLabel.LoadFont("Score/scorefont");
            _resultLabel.SetLayer(0.98f);
            _resultLabel.SetColor(_labelColor);
            _resultLabel.Alignment = TextAlignment.Right;
            _resultLabel.Hide();

            _wheelBehavior = new WheelBehavior(_label, new Vector2( 450, 350), new Vector2( 450, 370));
            _resultWheelBehavior = new WheelBehavior(_resultLabel, new Vector2( 450, 350), new Vector2( 450, 370));

            base.Load();
        }
        public int HighestGainedScore
        {
            get
            {
                return _highestGainedScore;
            }
        }
        public int HighestUnzippedComponents
        {
            get
            {
                return _highestUnzippedComponents;
            }
        }
        public int LastGainedScore
        {
            get
            {
                return _lastGainedScore;
            }
        }
        public void StartCount( int unzippedComponents, int comboValue)
        {
            _unzippedComponents += unzippedComponents;
            _comboValue = comboValue;

            _status = CountStatus.Open;

            // For 3 components at combo 2 the label reads "3 x 200".
            _label.Text = _unzippedComponents.ToString() + " x " + (_comboValue * _scorePerComponent).ToString();
            _label.Show();
            _wheelBehavior.OnStop += HideLabel;
            _wheelBehavior.Start();

            // A result label still spinning from an earlier count is cut short once a new count
            // begins.
            if (!_resultWheelBehavior.IsStopped)
                _resultWheelBehavior.Stop();
        }
        private void HideLabel(WheelBehavior wheelBehavior)
        {
            _label.Hide();

            // The result is shown only if CloseCount ran before the count wheel stopped, because
            // the status is checked at stop time.
            if (_status == CountStatus.Closed)
            {
                _resultLabel.Text = _lastGainedScore.ToString();
                _resultLabel.Show();
                _resultWheelBehavior.Start();
                _resultWheelBehavior.OnStop += HideResultLabel;
                _status = CountStatus.Unused;
            }

            wheelBehavior.OnStop -= HideLabel;
        }
        private void HideResultLabel(WheelBehavior wheelBehavior)
        {
            wheelBehavior.OnStop -= HideResultLabel;
            _resultLabel.Hide();
        }
        public int GetScore()
        {
            // Example: 3 components at combo 2 gives 3 × 2 × 100 = 600; after CloseCount this
            // returns 0, since ResetScore zeroes both factors.
            return _unzippedComponents * _comboValue * _scorePerComponent;
        }
        public void CloseCount()
        {
            // Calls made while no count is open do nothing, so a second close cannot overwrite the
            // last score with 0 or touch the records.
            if (_status != CountStatus.Open)
                return;
            _status = CountStatus.Closed;
            _lastGainedScore = GetScore();
            // The two records are compared separately and strictly, so they may come from
            // different counts, and a tie leaves a record unchanged.
            if (_lastGainedScore > _highestGainedScore)
                _highestGainedScore = _lastGainedScore;
            if (_unzippedComponents > _highestUnzippedComponents)
                _highestUnzippedComponents = _unzippedComponents;
            ResetScore();
        }
        private void ResetScore()
        {
            _unzippedComponents = 0;
            _comboValue = 0;
        }
        public override void ExecuteAfterAdditionRoutine()
        {
            // The labels are objects of their own and have to be in the game world to be drawn
            // alongside the wheel.
            B2Engine.Instance.GameWorld.Add(_label);
            B2Engine.Instance.GameWorld.Add(_resultLabel);
            base.ExecuteAfterAdditionRoutine();
        }
        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_label);
            B2Engine.Instance.GameWorld.Remove(_resultLabel);
            _wheelBehavior.Close();
            _resultWheelBehavior.Close();
            base.ExecuteAfterRemovalRoutine();
        }
    }
}
