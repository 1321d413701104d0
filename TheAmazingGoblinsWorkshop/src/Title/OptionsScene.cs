/*
 * Runs the options screen of the title flow at a fixed world position. Load builds the backdrop,
 * sound icons, dim overlay and saving notice, plus the OptionsMenu. Language-dependent textures
 * load separately in LoadDynamicTextures. On gaining focus the scene resets its modified flag,
 * refreshes the menu and starts listening: Up and Down move the highlight, and Left and Right
 * change the highlighted option. Escape returns to the main menu. If anything changed, the config
 * is first saved on a background thread behind an overlay, and the move waits for OnSaved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using ElsaLio.Core;
using ElsaLio.Input;
using ElsaLio.UI;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using TAGWData.Sound;

using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.Title {
    ///<summary>
    ///This scene represents options menu
    ///</summary>
    public class OptionsScene : Scene, IB2KeyboardObserver {

        #region Graphics attributes
        /// <summary>
        /// The dim overlay and saving notice stay hidden except while a background save runs.
        /// </summary>
        private B2Object _blackPixel, _savingWarning, _backWarning;
        #endregion 

        #region Interactable attributes
        private OptionsMenu _optionMenu;
        #endregion

        #region Property attributes
        /// <summary>
        /// Set by any Left or Right press; it decides whether Escape saves before leaving.
        /// </summary>
        private bool _modified = false;
        #endregion

        #region Constructor method
        public OptionsScene(TitleScreen titleScreen)
            : base(titleScreen) {
            // The background, overlay and saving notice are all placed at this Position, so they
            // sit centred on the scene.
            Position = new Vector2(3200, 1080);
        }
        #endregion

        #region Loading methods
        public override void Load() {
            B2Object background = new B2Object();
            background.SetSize(1280, 720);
            background.SetPosition(Position);
            background.LoadTexture("Options/background");
            background.SetLayer(0.99f);
            AddObject(background);

            B2Object optionsBoard = new B2Object();
            optionsBoard.LoadTexture("Options/optionsboard");
            optionsBoard.SetPosition(3260, 1100);
            optionsBoard.SetSize(1000, 675);
            optionsBoard.SetLayer(0.98f);
            AddObject(optionsBoard);

            _backWarning = new B2Object();
            _backWarning.SetSize(230, 90);
            _backWarning.SetPosition(2700, 845);
            _backWarning.SetLayer(0.97f);
            AddObject(_backWarning);

            _blackPixel = new B2Object();
            _blackPixel.LoadTexture("Common/blackpixel");
            _blackPixel.SetSize(1280, 720);
            _blackPixel.SetPosition(Position);
            // Black at alpha 177 of 255 dims the scene behind the saving notice.
            _blackPixel.SetColor(new Color(0, 0, 0, 177));
            _blackPixel.SetLayer(0.5f);
            _blackPixel.Hide();
            AddObject(_blackPixel);

            _savingWarning = new B2Object();
            _savingWarning.SetSize(300, 100);
            _savingWarning.SetPosition(Position);
            _savingWarning.SetLayer(0.97f);
            _savingWarning.Hide();
            AddObject(_savingWarning);

            B2Object ambientSoundIconLow = new B2Object();
            ambientSoundIconLow.LoadTexture("Options/ambientsoundmute");
            ambientSoundIconLow.SetSize(65, 70);
            ambientSoundIconLow.SetPosition(2930, 900);
            ambientSoundIconLow.SetLayer(0.97f);
            AddObject(ambientSoundIconLow);

            B2Object ambientSoundIconHigh = new B2Object();
            ambientSoundIconHigh.LoadTexture("Options/ambientsoundloud");
            ambientSoundIconHigh.SetSize(65, 70);
            ambientSoundIconHigh.SetPosition(3590, 900);
            ambientSoundIconHigh.SetLayer(0.97f);
            AddObject(ambientSoundIconHigh);

            B2Object fxSoundIconLow = new B2Object();
            fxSoundIconLow.LoadTexture("Options/soundeffectsmute");
            fxSoundIconLow.SetSize(95, 70);
            fxSoundIconLow.SetPosition(2930, 1050);
            fxSoundIconLow.SetLayer(0.97f);
            AddObject(fxSoundIconLow);

            B2Object fxSoundIconHigh = new B2Object();
            fxSoundIconHigh.LoadTexture("Options/soundeffectsloud");
            fxSoundIconHigh.SetSize(95, 70);
            fxSoundIconHigh.SetPosition(3590, 1050);
            fxSoundIconHigh.SetLayer(0.97f);
            AddObject(fxSoundIconHigh);

            _optionMenu = new OptionsMenu();
            // Language changes are passed up to TitleScreen.
            _optionMenu.OnChangeLanguage += ChangeLanguage;
            AddObject(_optionMenu);

            base.Load();
        }

        public override void LoadDynamicTextures() {
            // Reads the current profile's language at call time, so the warnings match whatever
            // language is active when this runs.
            string language = GlobalConfig.Instance.CurrentLanguage.abbreviation;
            _backWarning.LoadTexture("Options/" + language + "/backwarning");
            _savingWarning.LoadTexture("Common/" + language + "/savingwarning");

            _optionMenu.LoadDynamicTextures();

            base.LoadDynamicTextures();
        }
        #endregion

        #region Action methods
        public override void ExecuteOnGainFocusRoutine() {
            // Reset on each visit, so only changes made during this visit trigger the
            // save-on-Escape path.
            _modified = false;
            _optionMenu.UpdateLanguage();
            _optionMenu.UpdateBars();
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
            base.ExecuteOnGainFocusRoutine();
        }

        public override void ExecuteOnLoseFocusRoutine() {
            // Saves whenever focus is lost, whether or not anything changed.
            GlobalConfig.Instance.Save();
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            base.ExecuteOnLoseFocusRoutine();
        }

        private void ChangeLanguage() {
            TitleScreen.ChangeLanguage();
        }
        #endregion

        #region Keyboard methods
        public void ProcessKeyboardUpdates(B2Keyboard keyboard) {
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();
            if (releasedKeys.Contains(B2Keys.Escape)) MoveToMainMenu();
            // Down calls MoveUpwards and Up calls MoveDownwards, matching the menu's own ordering.
            if (releasedKeys.Contains(B2Keys.Down)) {
                TitleSounds.Instance.FXSoundBank.PlayCue("optionchange");
                _optionMenu.MoveUpwards();
            }
            if (releasedKeys.Contains(B2Keys.Up)) {
                TitleSounds.Instance.FXSoundBank.PlayCue("optionchange");
                _optionMenu.MoveDownwards();
            }
            // Right and Left forward to whichever option is highlighted, so each option decides
            // what Upwards and Downwards mean.
            if (releasedKeys.Contains(B2Keys.Right))
                _optionMenu.HighlightedOption.Interact(OptionInteraction.Upwards);
            if (releasedKeys.Contains(B2Keys.Left))
                _optionMenu.HighlightedOption.Interact(OptionInteraction.Downwards);
            // Marks the scene modified on any Left or Right press, even when the option does not
            // change.
            if (releasedKeys.Contains(B2Keys.Right) || releasedKeys.Contains(B2Keys.Left))
                _modified = true;
        }
        #endregion

        #region 
        /// <summary>
        /// Example: Escape right after entering moves at once. After a Right press it shows the
        /// overlay and saves first.
        /// </summary>
        private void MoveToMainMenu() {
            if (!_modified)
                ProceedMoving();
            else {
                // The scene stops listening at once, so no key pressed during the save starts
                // another one.
                B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
                _blackPixel.Show();
                _savingWarning.Show();
                // Subscribed before the thread starts, so the completion event cannot be missed.
                GlobalConfig.Instance.OnSaved += ProceedMoving;
                // Save runs on the new thread, so ProceedMoving(bool) is invoked on that thread
                // when OnSaved fires.
                Thread savingThread = new Thread(GlobalConfig.Instance.Save);
                savingThread.Start();
            }
        }

        /// <summary>
        /// The parameterless overload serves the direct path; the bool overload matches OnSaved's
        /// signature.
        /// </summary>
        private void ProceedMoving() {
            TitleScreen.MoveToScene(TitleScreen.SceneKind.MainMenu);
        }

        /// <summary>
        /// Moves on whether the save succeeded or failed.
        /// </summary>
        private void ProceedMoving(bool sucessfull) {
            _savingWarning.Hide();
            _blackPixel.Hide();
            // Unsubscribes so that later saves, such as the one on losing focus, do not trigger
            // another move.
            GlobalConfig.Instance.OnSaved -= ProceedMoving;
            TitleScreen.MoveToScene(TitleScreen.SceneKind.MainMenu);
        }
        #endregion

    }

}
