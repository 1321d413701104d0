/*
 * Shows the end-of-level bar and turns the player's choice into a save followed by a screen
 * change. Active reveals the bar and slides it up over half a second. The command strip appears
 * and keyboard input starts only when that slide ends. Escape saves and then reloads the in-game
 * screen, while Enter saves and then returns to the main menu in Quickplay or to level selection
 * in other modes. Each save runs on a new thread behind a dimming overlay and a saving notice, and
 * the screen changes only in the handler called by the save's completion notification.
 */
using ElsaLio.Core;
using ElsaLio.Input;
using ElsaLio.Modifier;
using ElsaLio.Util;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using TAGWData;
using TAGWData.Bosses;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame
{
    #region Resultado

    #region ResultMenu
    public class ResultMenu : B2Object, IB2KeyboardObserver
    {
        /// <summary>
        /// Y 730 puts the bottom edge of the bottom-anchored 115-pixel panel 10 pixels below the
        /// 720-pixel screen; 605 lifts its top edge to 490.
        /// </summary>
        readonly private Vector2 _initialPosition = new Vector2(640, 730);
        readonly private Vector2 _finalPosition = new Vector2(640, 605);
        readonly private Color _enabledColor = new Color(90, 30, 5);

        /// <summary>
        /// Slides this object between the two positions above; SetOwner in Load binds it to this
        /// object.
        /// </summary>
        private B2PositionModifier _positionModifier;

        B2Object _commands;
        B2Object _savingWarning;
        B2Object _blackPixel;

        public override void Load()
        {
            _positionModifier = new B2PositionModifier(EaseType.Linear);
            _positionModifier.SetOwner(this);

            LoadTexture("Result/resultmenubackground");
            SetSize(1280, 115);
            SetPosition(_initialPosition);
            SetDrawingOrigin(DrawingOrigin.Bottom);
            SetLayer(0.17f);

            //O SOMBREADOR ----------------------------------------------------------------------------------------------------

            _savingWarning = new B2Object();
            _savingWarning.LoadTexture("Common/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/savingWarning");
            _savingWarning.SetSize(300, 100);
            _savingWarning.SetPosition(640, 360);
            _savingWarning.SetLayer(0.12f);
            _savingWarning.Hide();

            // Full-screen 1280 by 720 dimming layer at alpha 0xB1, shown only while a save runs.
            _blackPixel = new B2Object();
            _blackPixel.LoadTexture("Common/blackPixel");
            _blackPixel.SetSize(1280, 720);
            _blackPixel.SetPosition(640, 360);
            _blackPixel.SetLayer(0.13f);
            _blackPixel.Hide();
            _blackPixel.SetColor(0, 0, 0, 0xB1);

            _commands = new B2Object();
            _commands.LoadTexture("Result/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/commands");
            _commands.SetSize(1280, 90);
            _commands.SetPosition(640, 680);
            _commands.SetLayer(0.16f);
            _commands.Hide();

            // Everything starts hidden, and nothing is shown or listened to until Active.
            Hide();

            base.Load();
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_commands);
            B2Engine.Instance.GameWorld.Add(_savingWarning);
            B2Engine.Instance.GameWorld.Add(_blackPixel);
            
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_commands);
            B2Engine.Instance.GameWorld.Remove(_savingWarning);
            B2Engine.Instance.GameWorld.Remove(_blackPixel);
            
            base.ExecuteAfterRemovalRoutine();
        }

        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            var releasedKeys = keyboard.GetReleasedKeys();
            // Escape is tested first, so releasing both keys in one update retries instead of
            // leaving.
            if (releasedKeys.Contains(B2Keys.Escape)) SaveAndTryAgain();
            else if (releasedKeys.Contains(B2Keys.Enter)) SaveAndBack();
        }

        private void SaveAndTryAgain()
        {
            // Keyboard observation is dropped at once, so no further key release on this panel
            // starts another save.
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            // The handler unsubscribes itself on the save notification, so the press adds exactly
            // one pending transition.
            GlobalConfig.Instance.OnSaved += ReloadGame;

            _savingWarning.Show();
            _blackPixel.Show();
            new System.Threading.Thread(GlobalConfig.Instance.Save).Start();
        }

        /// <summary>
        /// Loads the in-game screen whatever the success flag says.
        /// </summary>
        private void ReloadGame(bool sucessfull)
        {
            GlobalConfig.Instance.OnSaved -= ReloadGame;

            _savingWarning.Hide();
            _blackPixel.Hide();
            B2Engine.Instance.ScreenLoader.LoadScreen(new InGameScreen(), new Loading.LoadingScreen());
        }

        private void SaveAndBack()
        {
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            // The destination is chosen before the save starts, by subscribing one of two
            // handlers; each handler removes itself when called.
            if (GlobalConfig.Instance.GameMode == GameMode.Quickplay)
                GlobalConfig.Instance.OnSaved += BackMainMenu;
            else
                GlobalConfig.Instance.OnSaved += BackLevelScreen;

            _savingWarning.Show();
            _blackPixel.Show();
            // The save runs in the background, as on the retry path.
            new System.Threading.Thread(GlobalConfig.Instance.Save).Start();
        }

        private void BackMainMenu(bool sucessfull)
        {
            GlobalConfig.Instance.OnSaved -= BackMainMenu;

            _savingWarning.Hide();
            _blackPixel.Hide();

            B2Engine.Instance.ScreenLoader.LoadScreen(Title.TitleScreen.CreateTitleScreenWithScene(Title.TitleScreen.SceneKind.MainMenu), new Loading.LoadingScreen());
        }

        private void BackLevelScreen(bool sucessfull)
        {
            GlobalConfig.Instance.OnSaved -= BackLevelScreen;

            _savingWarning.Hide();
            _blackPixel.Hide();
            B2Engine.Instance.ScreenLoader.LoadScreen(new LevelSelect.LevelScreen(), new Loading.LoadingScreen());
        }

        /// <summary>
        /// The handler is subscribed after the slide starts, and ShowOptions removes it, so each
        /// Active shows the commands once, when its slide ends.
        /// </summary>
        public void Active()
        {
            Show();
            _positionModifier.Start(_initialPosition, _finalPosition, TimeSpan.FromSeconds(0.5));
            _positionModifier.OnFinished += ShowOptions;
        }

        /// <summary>
        /// Keyboard input is enabled only here, after the slide, so keys released while the bar is
        /// moving are ignored.
        /// </summary>
        private void ShowOptions(B2Modifier modifier)
        {
            modifier.OnFinished -= ShowOptions;
            _commands.Show();
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }
    }
    #endregion
    #endregion
}
