/*
 * A help page for the pause menu. Active slides a full-screen help image up from the bottom, and
 * only when that slide finishes does ActiveMenu show the single back option and attach keyboard
 * input. Releasing Enter selects the highlighted option, whose select handler raises OnSelectBack.
 * The help image and the highlight and enable handlers are attached when the menu enters the game
 * world and detached when it leaves it. The handlers restyle options by color and scale.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using ElsaLio.Core;
using ElsaLio.Util;
using ElsaLio.UI;
using ElsaLio.Modifier;
using ElsaLio.Input;

using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame {
	public class PauseHelpMenu : B2Menu, IB2KeyboardObserver {
		#region Events

		public event OptionSelected OnSelectBack;

		#endregion Events

		#region Methods

		public void Active() {
			_helpPaper.Show();
			// ActiveMenu unsubscribes itself when it runs, so subscribing on every Active call
			// does not stack handlers.
			_helpPositionModifier.OnFinished += ActiveMenu;
			// Moves the image from y 720 to y 10 over half a second with back-in-out easing.
			_helpPositionModifier.Start(_initialHelpPosition, _finalHelpPosition, TimeSpan.FromSeconds(0.5));
		}

		public void Deactive() {
			Hide();
			_helpPaper.Hide();

			B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
		}

		private void ActiveMenu(B2Modifier modifier) {
			B2Engine.Instance.InputManager.AddKeyboardObserver(this);

			modifier.OnFinished -= ActiveMenu;		

			Show();
			// Index 0 is the back option, the only one CreateOptions adds.
			SetHighlighted(0);
		}

		public override void Load() {
			_helpPaper = new B2Object();
			_helpPaper.LoadTexture("Pause/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/help");
			_helpPaper.SetSize(1260, 710);
			_helpPaper.Hide();
			_helpPaper.SetDrawingOrigin(DrawingOrigin.Center);

			_helpPaper.SetPosition(_initialHelpPosition);

			_helpPaper.SetLayer(0.25f);

			_helpPositionModifier = new B2PositionModifier(EaseType.BackInOut);
			_helpPositionModifier.SetOwner(_helpPaper);

			// One scale modifier is shared by all options; HighlightOption hands it to whichever
			// option is highlighted.
			_optionScaleModifier = new B2ScaleModifier(EaseType.ExponentialOut);

			CreateOptions();

			base.Load();
		}

		private void CreateOptions() {
			B2Option option = new B2Option();

			option.LoadTexture("Pause/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/helpbackoption");
			option.Status = OptionStatus.Enabled;
			// Starts with the highlighted look (scale 1.2 and a translucent color), matching the
			// end state of HighlightOption.
			option.SetScale(1.2f);
			option.SetColor(_highlightedColor);
			option.SetSize(150, 50);
			option.SetPosition(640, 670);
			option.SetLayer(0.24f);
			option.OnSelect += BackMainMenu;
			option.Hide();

			AddOption(option);
		}

		public override void ExecuteAfterAdditionRoutine() {
			B2Engine.Instance.GameWorld.Add(_helpPaper);

			foreach (B2Option option in GetOptions()) {
				option.OnHighlight += HighlightOption;
				option.OnEnable += EnableOption;
			}

			base.ExecuteAfterAdditionRoutine();
		}

		public override void ExecuteAfterRemovalRoutine() {
			B2Engine.Instance.GameWorld.Remove(_helpPaper);

			foreach (B2Option option in GetOptions()) {
				option.OnHighlight -= HighlightOption;
				option.OnEnable -= EnableOption;
			}
			
			base.ExecuteAfterRemovalRoutine();
		}

		public void ProcessKeyboardUpdates(B2Keyboard keyboard) {
			List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

			if (releasedKeys.Contains(B2Keys.Enter)) {	
				// Relies on the highlighted option set by SetHighlighted(0) in ActiveMenu.
				HighlightedOption.SetStatus(OptionStatus.Selected);
			}
		}

		private void HighlightOption(B2Option option) {
			option.SetColor(_highlightedColor);

			_optionScaleModifier.SetOwner(option);
			// Grows from 1 to 1.2 over half a second; EnableOption snaps the scale back to 1 and
			// applies the opaque color.
			_optionScaleModifier.Start(1f, 1.2f, TimeSpan.FromSeconds(0.5));
		}

		private void EnableOption(B2Option option) {
			option.SetColor(_enabledColor);
			option.SetScale(1f);
		}

		private void BackMainMenu(B2Option option) {
			if (OnSelectBack != null) {
				OnSelectBack();
			}
		}

		#endregion Methods

		#region Attributes

		private B2PositionModifier _helpPositionModifier;

		private B2ScaleModifier _optionScaleModifier;

		private B2Object _helpPaper;

		private readonly Vector2 _initialHelpPosition = new Vector2(640, 720);

		private readonly Vector2 _finalHelpPosition = new Vector2(640, 10);

		private readonly Color _highlightedColor = new Color(90, 30, 5, 200);

		private readonly Color _enabledColor = new Color(90, 30, 5);

		#endregion Attributes
	}
}
