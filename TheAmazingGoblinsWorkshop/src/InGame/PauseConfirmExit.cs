/*
 * A confirmation panel shown from the pause menu. It listens to the keyboard only between Active
 * and Deactive, which pair observer registration with visibility. Releasing Enter leaves the
 * match, and releasing Escape raises OnSelectCancel for the owner to handle.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using ElsaLio.Core;
using ElsaLio.Input;

using TheAmazingGoblinsWorkshop.Title;
using TheAmazingGoblinsWorkshop.LevelSelect;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Loading;

namespace TheAmazingGoblinsWorkshop.InGame {
	public class PauseConfirmExit : B2Object, IB2KeyboardObserver {
		#region Events

		public event OptionSelected OnSelectCancel;

		#endregion Events

		#region Methods

		public void Active() {
			B2Engine.Instance.InputManager.AddKeyboardObserver(this);

			Show();
		}

		public void Deactive() {
			B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);

			Hide();
		}

		public override void Load() {
			LoadTexture("Pause/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/confirmexit");

			SetSize(600, 300);
			SetPosition(640, 360);

			SetLayer(0.25f);

			base.Load();
		}

		public void ProcessKeyboardUpdates(B2Keyboard keyboard) {
			List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

			// Quickplay returns to the title screen's main menu and every other mode goes to level
			// select; both pass through a LoadingScreen.
			if (releasedKeys.Contains(B2Keys.Enter)) {
				if (GlobalConfig.Instance.GameMode == GameMode.Quickplay) {
					B2Engine.Instance.ScreenLoader.LoadScreen(
						TitleScreen.CreateTitleScreenWithScene(TitleScreen.SceneKind.MainMenu),
						new LoadingScreen()
					);
				}

				else {
					B2Engine.Instance.ScreenLoader.LoadScreen(new LevelScreen(), new LoadingScreen());
				}
			}

			// Checked separately from Enter, so releasing both keys in one frame does both.
			if (releasedKeys.Contains(B2Keys.Escape)) {
				if (OnSelectCancel != null) {
					OnSelectCancel();
				}
			}
		}

		#endregion Methods
	}
}
