/*
 * Picks a game-mode object from the global configuration and forwards the screen's lifecycle to
 * it. Load creates the mode and loads the in-game sounds. The opening routine starts the mode and
 * the ambient loop. The closure routine stops audio and unloads the mode. Filling the game world
 * is delegated to the mode. _gameMode is assigned only in Load, so Load must run before the other
 * overrides.
 */
using ElsaLio.Core;
using ElsaLio.Util;

namespace TheAmazingGoblinsWorkshop.InGame {
	public class InGameScreen : B2Screen {
		#region Methods
		
		public override void Load() {
			switch (GameConfig.GlobalConfig.Instance.GameMode) {
				case GameMode.Quickplay: {
					_gameMode = new Quickplay();

					break;
				}

				case GameMode.Tutorial: {
					_gameMode = new Tutorial();

					break;
				}

				case GameMode.Campaign: {
					_gameMode = new Campaign();

					break;
				}
			}

			InGameSounds.Instance.Load();
			InGameSounds.Instance.ActiveStream();

			_gameMode.Create();

			base.Load();
		}

		protected override void ExecuteAfterOpeningRoutine(B2Transition transition) {
			_gameMode.Start();
			InGameSounds.Instance.AmbientSoundBank.PlayCue("ambientsound");

			base.ExecuteAfterOpeningRoutine(transition);
		}

		protected override void ExecuteAfterClosureRoutine(B2Transition transition) {
			InGameSounds.Instance.DeactiveStream();

			var ambientSound = InGameSounds.Instance.AmbientSoundBank.GetCue("ambientsound");

			// Stops the ambient cue only if it is still playing, and does so before the sound data
			// is unloaded.
			if (ambientSound.IsPlaying) {
				ambientSound.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
			}

			InGameSounds.Instance.Unload();
			
			_gameMode.Unload();

			base.ExecuteAfterClosureRoutine(transition);
		}

		public override void AddObjectsToGameWorld() {
			_gameMode.AddContentGameWorld();

			base.AddObjectsToGameWorld();
		}

		#endregion Methods

		#region Attributes

		private IGameMode _gameMode;

		#endregion Attributes
	}
}
