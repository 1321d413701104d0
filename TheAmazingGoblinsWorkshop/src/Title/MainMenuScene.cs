/*
 * Main menu scene of the title screen. It places a background, a grandmother figure, a talking
 * balloon, the profile name, the menu and the credits panel around a scene position one screen
 * width to the right. Menu choices either set the game mode and load the in-game or level screen,
 * or move the title screen to another scene. Gaining focus pops the balloon in, then fades in the
 * logged profile's name and starts keyboard input; losing focus undoes all of that. While the
 * credits are open, the scene stops listening to keys and resumes when the credits raise OnHide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElsaLio.Input;
using ElsaLio.Core;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.InGame;
using TheAmazingGoblinsWorkshop.Loading;
using TheAmazingGoblinsWorkshop.LevelSelect;
using ElsaLio.Graphics;


namespace TheAmazingGoblinsWorkshop.Title
{
    public class MainMenuScene : Scene, IB2KeyboardObserver
    {
        private B2Object _talkingBalloon;
        private B2Label _profileName;

        private B2ScaleModifier _scaleModifier;
        private B2ColorModifier _colorModifier;

        private MainMenu _mainMenu;
        private Credits _credits;

        public MainMenuScene(TitleScreen titleScreen)
            : base(titleScreen)
        {
            // 1920 is the screen centre of 640 plus a full width of 1280, so this scene lies one
            // screen to the right. The objects below use absolute coordinates near this point.
            Position = new Vector2(1920, 360);
        }

        public override void Load()
        {
            B2Object background = new B2Object();
            background.LoadTexture("MainMenuScene/background");
            background.SetSize(1280f, 720f);
            background.SetPosition(Position);
            background.SetLayer(0.99f);
            AddObject(background);

            B2Object grandmother = new B2Object();
            grandmother.LoadTexture("MainMenuScene/grandmother");
            grandmother.SetPosition(1645, 400);
            grandmother.SetSize(700, 760);
            grandmother.SetLayer(0.98f);
            AddObject(grandmother);

            _talkingBalloon = new B2Object();
            _talkingBalloon.SetSize(550, 400);
            _talkingBalloon.SetPosition(1570, 460);
            _talkingBalloon.SetLayer(0.97f);
            // The balloon and the name start hidden and appear only through the focus-gain
            // animation.
            _talkingBalloon.Hide();
            AddObject(_talkingBalloon);

            _profileName = new B2Label();
            _profileName.LoadFont("MainMenuScene/profilenamefont");
            _profileName.SetPosition(1590, 412);
            _profileName.SetLayer(0.96f);
            _profileName.Hide();
            _profileName.Text = string.Empty;
            AddObject(_profileName);

            _mainMenu = new MainMenu();
            _mainMenu.OnSelectQuickplay += StartQuickplay;
            _mainMenu.OnSelectExit += ShowExitScene;
            _mainMenu.OnSelectCredits += ShowCredits;
            _mainMenu.OnSelectOptions += ShowOptions;
            _mainMenu.OnSelectCampaign += StartCampaign;
            AddObject(_mainMenu);

            _credits = new Credits();
            _credits.Load();
            // The credits are loaded before they are positioned. Their texture is set later in
            // LoadDynamicTextures because its path depends on the language.
            _credits.SetPosition(Position);
            _credits.SetLayer(0.96f);
            _credits.OnHide += ReactiveMenu;
            AddObject(_credits);

            _scaleModifier = new B2ScaleModifier(EaseType.BackOut);
            _scaleModifier.SetOwner(_talkingBalloon);

            _colorModifier = new B2ColorModifier(EaseType.Linear);
            _colorModifier.SetOwner(_profileName);

            base.Load();
        }

        /// <summary>
        /// Loads the textures whose paths include the current language abbreviation: the balloon,
        /// the credits panel and the menu options.
        /// </summary>
        public override void LoadDynamicTextures()
        {
            string language = GlobalConfig.Instance.CurrentLanguage.abbreviation;

            _talkingBalloon.LoadTexture(string.Format("MainMenuScene/{0}/talkingBalloon", language));
            _credits.LoadTexture(string.Format("Credits/{0}/credits", language));
            _mainMenu.LoadOptionsTextures();

            base.LoadDynamicTextures();
        }

        private void StartQuickplay()
        {
            // Both start methods record the chosen mode in GlobalConfig before asking the screen
            // loader for the next screen behind a loading screen.
            GlobalConfig.Instance.GameMode = GameMode.Quickplay;

            B2Engine.Instance.ScreenLoader.LoadScreen(new InGameScreen(), new LoadingScreen());
        }

        private void StartCampaign()
        {
            GlobalConfig.Instance.GameMode = GameMode.Campaign;

            B2Engine.Instance.ScreenLoader.LoadScreen(new LevelScreen(), new LoadingScreen());
        }

        private void ShowOptions()
        {
            TitleScreen.MoveToScene(TitleScreen.SceneKind.Options);
        }

        private void ShowCredits()
        {
            // The scene stops reading keys while the credits are open, so a key release reaches
            // only the credits. ReactiveMenu adds the scene back when the credits raise OnHide.
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);

            _credits.Show();
        }

        private void ReactiveMenu()
        {
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }

        private void ShowExitScene()
        {
            TitleScreen.MoveToScene(TitleScreen.SceneKind.Exit);
        }

        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

            // Up calls MoveDownwards and Down calls MoveUpwards, and each plays the option-change
            // sound first. All the checks are independent, so several keys released in one update
            // all take effect.
            if (releasedKeys.Contains(B2Keys.Up))
            {
                TitleSounds.Instance.FXSoundBank.PlayCue("optionchange");

                _mainMenu.MoveDownwards();
            }

            if (releasedKeys.Contains(B2Keys.Down))
            {
                TitleSounds.Instance.FXSoundBank.PlayCue("optionchange");

                _mainMenu.MoveUpwards();
            }

            if (releasedKeys.Contains(B2Keys.Space))
                TitleScreen.MoveToScene(TitleScreen.SceneKind.Profile);

            if (releasedKeys.Contains(B2Keys.Enter))
            {
                TitleSounds.Instance.FXSoundBank.PlayCue("optionselect");

                // The option is only marked Selected here; no menu handler is called directly from
                // this method.
                _mainMenu.HighlightedOption.SetStatus(ElsaLio.UI.OptionStatus.Selected);
            }
        }

        public override void Active()
        {
            // Active and Deactive both hide the balloon and the name; only a focus gain shows them
            // again.
            _profileName.Hide();
            _talkingBalloon.Hide();

            base.Active();
        }

        public override void Deactive()
        {
            _talkingBalloon.Hide();
            _profileName.Hide();

            base.Deactive();
        }

        public override void ExecuteOnGainFocusRoutine()
        {
            _talkingBalloon.Show();
            // The balloon scales from 0 to 1 over one second with a back-out ease. When the scale
            // ends, ShowProfileName fades the name in.
            _scaleModifier.Start(0, 1, TimeSpan.FromSeconds(1));
            _scaleModifier.OnFinished += ShowProfileName;

            B2Engine.Instance.InputManager.AddKeyboardObserver(this);

            base.ExecuteOnGainFocusRoutine();
        }

        public override void ExecuteOnLoseFocusRoutine()
        {
           // Stop the balloon's scale and the fade, and reset the name to transparent and empty. The
           // name is not shown while the scene is away (the logged slot may be empty then), and the
           // next focus gain starts the fade from nothing instead of briefly showing the old name.
           _scaleModifier.Stop();
           // If focus is lost before the scale finishes, ShowProfileName is still attached.
           // Removing it keeps the next focus gain from holding two subscriptions.
           _scaleModifier.OnFinished -= ShowProfileName;
           _colorModifier.Stop();
           _profileName.Hide();
           _profileName.SetColor(Color.Transparent);
           _profileName.Text = string.Empty;
           _talkingBalloon.Hide();

            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);

            base.ExecuteOnLoseFocusRoutine();
        }

        private void ShowProfileName(B2Modifier modifier)
        {
            _profileName.Show();
            // The name is read at this moment, after the balloon has finished, so it shows
            // whichever profile is logged in then.
            _profileName.Text = GlobalConfig.Instance.LoggedProfile.name;

            // The handler removes itself so it runs once per focus gain, because
            // ExecuteOnGainFocusRoutine attaches it again each time.
            modifier.OnFinished -= ShowProfileName;

            // Fades the name from transparent to the colour (90, 30, 5) over half a second.
            _colorModifier.Start(Color.Transparent, new Color(90, 30, 5), TimeSpan.FromSeconds(0.5));
        }
    }
}
