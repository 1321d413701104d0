/*
 * Shows and keeps the player's score and the current run of unzips in a row. The board's OnUnzip
 * calls AddScore, which adds one to the combo, counts the gained score for that combo and plays a
 * sound chosen by the combo level. The board's OnWaitingUnpin calls FinishCounter, which ends the
 * run, moves the gained score into the total and records the best combo. ComboValue holds the
 * current and best combo, and its label spins on a wheel from the second unzip in a row. The
 * sub-parts are added to and removed from the world together with their parent.
 */
using System;

using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Modifier;

using TheAmazingGoblinsWorkshop.Common;
using TheAmazingGoblinsWorkshop.Loading;
using TheAmazingGoblinsWorkshop.GameConfig;

using Microsoft.Xna.Framework.Audio;

namespace TheAmazingGoblinsWorkshop.InGame
{
	public class Scoreboard : ElsaLio.Core.B2Object
	{
		// Components and attributes
		private ComboValue _comboValue;
		private GainedScore _gainedScore;
		private ScoreValue _scoreValue;
		private ComboPlate _comboPlate;

		public override void Load()
		{
			LoadTexture();
			SetSize(425, 95);

			_comboValue = new ComboValue();
			_comboValue.Load();

			_gainedScore = new GainedScore();
			_gainedScore.Load();

			_scoreValue = new ScoreValue();
			_scoreValue.Load();

			_comboPlate = new ComboPlate ();
			_comboPlate.Load ();

			base.Load ();
		}
		public void LoadTexture()
		{
			LoadTexture("Score/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/scoreboard");
		}

		/// <summary>
		/// The sub-parts enter and leave the world only through these routines, so adding the
		/// scoreboard alone is enough.
		/// </summary>
		public override void ExecuteAfterAdditionRoutine ()
		{
			B2Engine.Instance.GameWorld.Add (_comboValue);
			B2Engine.Instance.GameWorld.Add (_gainedScore);
			B2Engine.Instance.GameWorld.Add (_scoreValue);
			B2Engine.Instance.GameWorld.Add (_comboPlate);

			base.ExecuteAfterAdditionRoutine ();
		}
		public override void ExecuteAfterRemovalRoutine ()
		{
			B2Engine.Instance.GameWorld.Remove (_comboValue);
			B2Engine.Instance.GameWorld.Remove (_gainedScore);
			B2Engine.Instance.GameWorld.Remove (_scoreValue);
			B2Engine.Instance.GameWorld.Remove (_comboPlate);

			base.ExecuteAfterRemovalRoutine ();
		}
		#region Public Interface
		/// <summary>
		/// Zero or negative counts are ignored, so they neither raise the combo nor play a sound.
		/// </summary>
		public void AddScore(int unzippedComponents)
		{
			if (unzippedComponents < 1) return;

			_comboValue.StartRotate ();
			_gainedScore.StartCount (unzippedComponents, _comboValue.CurrentCombo);

			// The plate animation is kept for real combos, from the second unzip in a row on.
			if (_comboValue.CurrentCombo > 1)
				_comboPlate.PlayPlateAnimation ();

			string unzipCueString = string.Empty;

			// The combo is at least 1 here after StartRotate; the third unzip before a
			// FinishCounter plays "combo3", and every combo from 5 up plays "combo5".
			switch (_comboValue.CurrentCombo) {
			case 1:
				unzipCueString = "combo1";
				break;
			case 2:
				unzipCueString = "combo2";
				break;
			case 3:
				unzipCueString = "combo3";
				break;
			case 4:
				unzipCueString = "combo4";
				break;
			default:
				unzipCueString = "combo5";
				break;
			}

			InGameSounds.Instance.FXSoundBank.PlayCue (unzipCueString);
		}
		/// <summary>
		/// The combo is closed and the best value recorded, then the gained amount is read and
		/// added to the total before the gained count is closed.
		/// </summary>
		public void FinishCounter()
		{
			_comboValue.ResetComboCounter ();
			_scoreValue.Count (_gainedScore.GetScore ());
			_gainedScore.CloseCount ();
		}

		public int GetBestCombo()
		{
			return _comboValue.Highest;
		}
		public int GetScore()
		{
			return _scoreValue.Score;
		}
		public int GetHighestScoreObtained()
		{
			return _gainedScore.HighestGainedScore;
		}
		public int GetHighestUnzippedComponents()
		{
			return _gainedScore.HighestUnzippedComponents;
		}
		#endregion
	}
	#region Scoreboard SubParts
	public class ComboValue : ElsaLio.Core.B2Object
	{
		// Private Attributes
		private ElsaLio.Graphics.B2Label _label;
		private int _currentCombo = 0;
		private int _highestCombo = 0;
		private WheelBehavior _wheelBehavior;
		/// <summary>
		/// Dark brown text colour used for the combo label.
		/// </summary>
		private readonly Microsoft.Xna.Framework.Color _labelColor = new Microsoft.Xna.Framework.Color (90, 50, 0);

		public override void Load()
		{
			LoadTexture ("Score/combovaluewheel");
			SetPosition(285, 388);
			SetSize(58, 58);
			SetLayer(0.98f);

			_label = new B2Label ();
			_label.LoadFont ("Score/combofont");
			_label.Text = string.Empty;
			_label.SetLayer (0.97f);
			_label.Hide ();
			_label.SetColor (_labelColor);

			_wheelBehavior = new WheelBehavior (_label, new Microsoft.Xna.Framework.Vector2 (250, 388), new Microsoft.Xna.Framework.Vector2 (285, 388));

			base.Load();
		}

		#region Public Interface
		/// <summary>
		/// Streak length since the last ResetComboCounter; 0 before the first unzip.
		/// </summary>
		public int CurrentCombo
		{
			get
			{
				return _currentCombo;
			}
		}
		/// <summary>
		/// Updated only on reset, so a run still going on is not counted until FinishCounter ends
		/// it.
		/// </summary>
		public int Highest
		{
			get
			{
				return _highestCombo;
			}
		}
		public void StartRotate()
		{
			_currentCombo++;

			// A single unzip only counts; the label and wheel are shown from the second in a row.
			if (_currentCombo <= 1) return;

			_label.Text = _currentCombo.ToString ();
			_label.Show ();
			// HideLabel is added on each spin and removes itself when the wheel stops, so handlers
			// do not pile up.
			_wheelBehavior.OnStop += HideLabel;

			_wheelBehavior.Start ();
		}
		private void HideLabel(WheelBehavior wheelBehavior)
		{
			_label.Hide ();
			wheelBehavior.OnStop -= HideLabel;
		}
		#region Combo Processing
		/// <summary>
		/// A run of 4 followed by a reset gives Highest 4 and CurrentCombo 0; a later, shorter run
		/// leaves Highest unchanged.
		/// </summary>
		public void ResetComboCounter()
		{
			if (_currentCombo > _highestCombo) _highestCombo = _currentCombo;
			_currentCombo = 0;
		}
		#endregion
		#endregion

		public override void ExecuteAfterAdditionRoutine ()
		{
			B2Engine.Instance.GameWorld.Add (_label);
			base.ExecuteAfterAdditionRoutine ();
		}
		public override void ExecuteAfterRemovalRoutine ()
		{
			B2Engine.Instance.GameWorld.Remove (_label);
			_wheelBehavior.Close ();
			base.ExecuteAfterRemovalRoutine ();
		}
	}
	#endregion
}
