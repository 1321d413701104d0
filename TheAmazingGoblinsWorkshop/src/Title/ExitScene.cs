/*
 * Builds the quit-confirmation screen of the title screen and handles its keys while it has focus.
 * Load creates the background, desk, machine, the two option images and a hidden warning with a
 * color modifier attached. LoadDynamicTextures then gives the options and warning their images
 * from the current language's folder. Gaining focus subscribes to keyboard input and fades the
 * warning in; losing focus hides it, stops the fade and unsubscribes. Escape returns to the main
 * menu, and Enter ends the game.
 */
using System;
using ElsaLio.Core;
using ElsaLio.Input;
using ElsaLio.Modifier;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.Title
{
    /// <summary>
    /// Represents the exit scene.
	/// </summary>
    public class ExitScene : Scene, IB2KeyboardObserver
    {
        B2Object _exitOption;
        B2Object _cancelOption;
        /// <summary>
        /// Drives the warning's color; it is started when the scene gains focus and stopped when it
        /// loses focus.
        /// </summary>
        B2ColorModifier _colorModifier;
        B2Object _exitWarning;

		/// <summary>
		/// Initializes a new instance of the <see cref="TheAmazingGoblinsWorkshop.Title.ExitScene"/> class.
		/// </summary>
		/// <param name="titleScreen">Title screen.</param>
        public ExitScene(TitleScreen titleScreen)
            : base(titleScreen)
        {
            // Load uses this as the background's position, so the background is placed wherever
            // the scene is.
            Position = new Vector2(640, 1080);
        }

        public override void Load()
        {
            B2Object exitScreen = new B2Object();
            exitScreen.LoadTexture("ExitScene/background");
            exitScreen.SetSize(1280f, 720f);
            exitScreen.SetPosition(Position);
            exitScreen.SetLayer(0.99f);
            AddObject(exitScreen);

            // No texture is loaded here; LoadDynamicTextures supplies it, and that method needs
            // Load to have run first because it uses these fields.
            _exitOption = new B2Object();
            _exitOption.SetSize(225f, 125f);
            _exitOption.SetPosition(235f, 975f);
            _exitOption.SetLayer(0.98f);
            AddObject(_exitOption);

            _cancelOption = new B2Object();
            _cancelOption.SetSize(320f, 60f);
            _cancelOption.SetPosition(320f, 1085f);
            _cancelOption.SetLayer(0.98f);
            AddObject(_cancelOption);

            _exitWarning = new B2Object();
            _exitWarning.SetSize(735f, 125f);
            _exitWarning.SetPosition(415f, 815f);
            _exitWarning.SetLayer(0.98f);
            // Stays hidden until the scene gains focus, so the fade-in is what makes it appear.
            _exitWarning.Hide();
            AddObject(_exitWarning);

            _colorModifier = new B2ColorModifier(EaseType.Linear);
            // Attaching the modifier to the warning is what lets the Start call in
            // ExecuteOnGainFocusRoutine change the warning's color.
            _colorModifier.SetOwner(_exitWarning);

            B2Object desk = new B2Object();
            desk.LoadTexture("ExitScene/desk");
            desk.SetSize(1745f, 600f);
            desk.SetPosition(1425f, 1140f);
            desk.SetLayer(0.98f);
            AddObject(desk);

            B2Object exitMachine = new B2Object();
            exitMachine.LoadTexture("ExitScene/exitmachine");
            exitMachine.SetSize(1240f, 700f);
            exitMachine.SetPosition(620f, 1095f);
            exitMachine.SetLayer(0.97f);
            AddObject(exitMachine);

            base.Load();
        }

        public override void LoadDynamicTextures()
        {
            string abbreviation = GlobalConfig.Instance.CurrentLanguage.abbreviation;

            // The path uses the language abbreviation, so this must be called again to show the
            // images for another language.
            _exitOption.LoadTexture("ExitScene/" + abbreviation + "/exitoption");
            _cancelOption.LoadTexture("ExitScene/" + abbreviation + "/canceloption");
            _exitWarning.LoadTexture("ExitScene/" + abbreviation + "/exitWarning");

            base.LoadDynamicTextures();
        }

        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            // Keys act on release, not on press.
            var releasedKeys = keyboard.GetReleasedKeys();

            if (releasedKeys.Contains(B2Keys.Escape))
                BackMainMenu();

            // The two checks are independent, so if Escape and Enter are released in the same
            // update, the menu move runs first and then the game exits.
            if (releasedKeys.Contains(B2Keys.Enter))
                ExitGame();
        }

        void BackMainMenu()
        {
            TitleScreen.MoveToScene(TitleScreen.SceneKind.MainMenu);
        }

        void ExitGame()
        {
            B2Engine.Instance.Game.Exit();
        }

        public override void ExecuteOnGainFocusRoutine()
        {
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
            _exitWarning.Show();
            // Fades the warning from fully transparent to white over 0.5 seconds each time focus
            // is gained.
            _colorModifier.Start(Color.Transparent, Color.White, TimeSpan.FromSeconds(0.5));
            base.ExecuteOnGainFocusRoutine();
        }

        public override void ExecuteOnLoseFocusRoutine()
        {
            // Hiding the warning and stopping the fade leaves the next focus gain to start the
            // fade again from transparent.
            _exitWarning.Hide();
            _colorModifier.Stop();
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            base.ExecuteOnLoseFocusRoutine();
        }
    }
}
