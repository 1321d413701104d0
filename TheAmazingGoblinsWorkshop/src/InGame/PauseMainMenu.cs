using System;
using ElsaLio.Core;
using ElsaLio.UI;
using ElsaLio.Input;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.LevelSelect;
using TheAmazingGoblinsWorkshop.Loading;
using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.InGame
{
    /// <summary>
    /// This class represents the pause main menu
    /// </summary>
    public class PauseMainMenu : B2Menu, IB2KeyboardObserver
    {
        public event OptionSelected OnSelectResume;
        public event OptionSelected OnSelectOptions;
        public event OptionSelected OnSelectHelp;
        public event OptionSelected OnSelectExit;
        public event OptionSelected OnSelectRestart;

        /// <summary>
        /// Highlighted and enabled share the same RGB; only the alpha differs (200 against fully
        /// opaque).
        /// </summary>
        private readonly Color _highlightedColor = new Color(90, 30, 5, 200);
        private readonly Color _enabledColor = new Color(90, 30, 5);

        private B2ScaleModifier _scaleModifier;

        /// <summary>
        /// Loads the information related to this instance
        /// </summary>
        public override void Load()
        {
            // One scale modifier is shared by every option, so only one option pulses at a time
            // and each new highlight takes it over.
            _scaleModifier = new B2ScaleModifier(EaseType.easeOutElastic);
            CreateOptions();
            // The menu stays hidden after loading until Active shows it.
            Hide();
            base.Load();
        }

        #region Options creation

        /// <summary>
        /// Creates the menu options
        /// </summary>
        private void CreateOptions()
        {
            // Options stack 50 px apart from Y 280: 280, 330, 380, 430, 480. With a height of 35
            // that leaves a 15 px gap between them.
            Vector2 optionSize = new Vector2(335, 35);
            Vector2 optionPosition = new Vector2(640, 280);
            float layerDepth = 0.28f;

            //Resume option
            B2Option optionResume = new B2Option();
            optionResume.LoadTexture("Pause/" + GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation + "/resumeoption");
            // Resume's highlighted look is set by hand here because the OnHighlight handlers are
            // only attached in ExecuteAfterAdditionRoutine.
            optionResume.Status = OptionStatus.Highlighted;
            optionResume.SetScale(1.2f);
            optionResume.SetColor(_highlightedColor);
            optionResume.SetSize(optionSize);
            optionResume.SetPosition(optionPosition);
            optionResume.SetLayer(layerDepth);
            optionResume.OnSelect += Resume;
            // The order of AddOption calls sets each option's index; SetHighlighted(0) in Active
            // relies on Resume being added first.
            AddOption(optionResume);
            optionPosition.Y += 50;

            //Restart game option
            B2Option optionRestart = new B2Option();
            optionRestart.LoadTexture("Pause/" + GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation + "/restartoption");
            optionRestart.SetColor(_enabledColor);
            optionRestart.SetSize(optionSize);
            optionRestart.SetPosition(optionPosition);
            optionRestart.SetLayer(layerDepth);
            optionRestart.OnSelect += RestartGame;
            AddOption(optionRestart);
            optionPosition.Y += 50;

            //Options
            B2Option optionOptions = new B2Option();
            optionOptions.LoadTexture("Pause/" + GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation + "/optionsoption");
            optionOptions.SetColor(_enabledColor);
            optionOptions.SetSize(optionSize);
            optionOptions.SetPosition(optionPosition);
            optionOptions.SetLayer(layerDepth);
            optionOptions.OnSelect += OpenOptions;
            AddOption(optionOptions);
            optionPosition.Y += 50;

            //Help option
            B2Option optionHelp = new B2Option();
            optionHelp.LoadTexture("Pause/" + GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation + "/helpoption");
            optionHelp.SetColor(_enabledColor);
            optionHelp.SetSize(optionSize);
            optionHelp.SetPosition(optionPosition);
            optionHelp.SetLayer(layerDepth);
            optionHelp.OnSelect += ShowHelp;
            AddOption(optionHelp);
            optionPosition.Y += 50;

            //Exit option
            B2Option optionExit = new B2Option();
            optionExit.LoadTexture("Pause/" + GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation + "/quitgameoption");
            optionExit.SetColor(_enabledColor);
            optionExit.SetSize(optionSize);
            optionExit.SetPosition(optionPosition);
            optionExit.SetLayer(layerDepth);
            optionExit.OnSelect += ExitGame;
            AddOption(optionExit);
        }

        #endregion

        #region Observer methods

        /// <summary>
        /// Perpares information and references for use
        /// </summary>
        public void Active()
        {
            Show();
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
            // Every time the menu opens, the highlight goes back to the first option, Resume.
            SetHighlighted(0);
        }

        /// <summary>
        /// Ends the use of these resources
        /// </summary>
        public void Deactive()
        {
            Hide();
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }

        #endregion

        #region Keyboard interaction methods

        /// <summary>
        /// Handles update related to keyboard interaction
        /// </summary>
        /// <param name="keyboard">Keyboard of a player</param>
        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            // Only released keys are read, so each press acts once, on key up, no matter how long
            // the key is held.
            var releasedKeys = keyboard.GetReleasedKeys();

            // Down and Up are tested separately, so releasing both in one frame runs both moves
            // and plays the cue twice.
            if (releasedKeys.Contains(B2Keys.Down))
            {
                InGameSounds.Instance.FXSoundBank.PlayCue("optionchange");
                MoveUpwards();
            }

            if (releasedKeys.Contains(B2Keys.Up))
            {
                InGameSounds.Instance.FXSoundBank.PlayCue("optionchange");
                MoveDownwards();
            }

            // Enter does not call a handler directly; it marks the highlighted option as Selected.
            if (releasedKeys.Contains(B2Keys.Enter))
                HighlightedOption.SetStatus(OptionStatus.Selected);
        }

        #endregion

        #region Behavior

        /// <summary>
        /// Executes the actions related to adding this object into a scene
        /// </summary>
        public override void ExecuteAfterAdditionRoutine()
        {
            // Handlers are attached on addition and detached on removal. Both loops must cover the
            // same handlers, or a re-added menu would subscribe twice.
            foreach (B2Option option in GetOptions())
            {
                option.OnHighlight += HighlightOption;
                option.OnEnable += EnableOption;
            }
            base.ExecuteAfterAdditionRoutine();
        }

        /// <summary>
        /// Executes the actions related to removing this object from a scene
        /// </summary>
        public override void ExecuteAfterRemovalRoutine()
        {
            foreach (B2Option option in GetOptions())
            {
                option.OnHighlight -= HighlightOption;
                option.OnEnable -= EnableOption;
            }
            base.ExecuteAfterRemovalRoutine();
        }

        /// <summary>
        /// Highlights the option in the screen, changing its color
        /// </summary>
        /// <param name="option">The option to be highlighted</param>
        private void HighlightOption(B2Option option)
        {
            option.SetColor(_highlightedColor);
            // The shared modifier is moved to the newly highlighted option.
            _scaleModifier.SetOwner(option);
            // The option grows from 1.0 to 1.1 over 0.3 s, and BackNormalScale then brings it back
            // to 1.0.
            _scaleModifier.Start(1.0f, 1.1f, TimeSpan.FromSeconds(0.3));
            _scaleModifier.OnFinished += BackNormalScale;
        }

        private void BackNormalScale(B2Modifier modifier)
        {
            // The handler unsubscribes itself before restarting the modifier, so the return
            // tween's own finish does not call it again in a loop.
            modifier.OnFinished -= BackNormalScale;
            _scaleModifier.Start(1.0f, TimeSpan.FromSeconds(0.2));
        }

        /// <summary>
        /// Enables the option by not highlighting it anymore, but by making it "enabled"
        /// </summary>
        /// <param name="option">The Highlighted option previously highlighted</param>
        private void EnableOption(B2Option option)
        {
            option.SetColor(_enabledColor);
            // The scale is reset because the option may be mid-pulse, or at 1.2 if it is the
            // initially highlighted Resume.
            option.SetScale(1.0f);
        }

        /// <summary>
        /// Resume the game of the player
        /// </summary>
        /// <param name="option">Option "resume" of the pause main menu</param>
        private void Resume(B2Option option)
        {
            // The event is raised only when a listener is attached; with none, choosing the option
            // does nothing.
            if (OnSelectResume != null)
                OnSelectResume();
        }

        /// <summary>
        /// Restart the game of the player
        /// </summary>
        private void RestartGame(B2Option option)
        {
            if (OnSelectRestart != null)
                OnSelectRestart();
        }

        /// <summary>
        /// Opens the options screen
        /// </summary>
        /// <param name="option">Option "options" of the pause main menu</param>
        private void OpenOptions(B2Option option)
        {
            if (OnSelectOptions != null)
                OnSelectOptions();
        }

        /// <summary>
        /// Shows the help instructions for the game
        /// </summary>
        /// <param name="option">Option "help" of the pause main menu</param>
        private void ShowHelp(B2Option option)
        {
            if (OnSelectHelp != null)
                OnSelectHelp();
        }

        /// <summary>
        /// Exits the current game
        /// </summary>
        /// <param name="option">Option "exit" of the pause main menu</param>
        private void ExitGame(B2Option option)
        {
            if (OnSelectExit != null)
                OnSelectExit();
        }

        #endregion
    }
}
