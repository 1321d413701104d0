/*
 * Builds the level-briefing panel for the current level's client and runs its slide-in, key
 * handling and teardown. Load sets up the hidden background, a translucent full-screen overlay and
 * a bounce position modifier, then CreateBriefing loads the client and level textures for the
 * current language. Active slides the panel in, and only when that motion finishes does
 * ShowBriefing reveal the content and start listening to the keyboard. Deactive undoes all of
 * this. The child objects are separate scene objects, so the add and removal routines place them
 * in and take them out of the game world together with the panel.
 */
using System;
using System.Collections.Generic;
using ElsaLio.Core;
using ElsaLio.Modifier;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Loading;
using TheAmazingGoblinsWorkshop.LevelSelect;
using TAGWData.Clients;
using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.InGame
{
    /// <summary>
    /// Represents a client of the game
    /// </summary>
    public class Client : B2Object, IB2KeyboardObserver
    {
        /// <summary>
        /// Raised when Enter is released while the help page is closed; it is null-checked, so
        /// having no subscriber is allowed.
        /// </summary>
        public event SelectStartHandler OnSelectStart;

        /// <summary>
        /// Switches ProcessKeyboardUpdates between the briefing's keys and the help page's single
        /// close key.
        /// </summary>
        private bool _showHelp = false;

        private B2Object _clientPhoto;
        private B2Object _clientName;
        private B2Object _text;
        private B2Object _blackPixel;
        private B2PositionModifier _positionModifier;
        private B2Object _commands;
        private B2Object _help;
        private B2Object _backHelpOption;


        /// <summary>
        /// Loads the data of the client object
        /// </summary>
        public override void Load()
        {
            LoadTexture("Client/background");
            SetSize(1260, 710);
            // Starts below the 720-pixel-high view (the overlay spans 0..720), so Active can slide
            // the panel up from off-screen to y = 370.
            SetPosition(640, 1080);
            SetLayer(0.19f);
            Hide();

            _blackPixel = new B2Object();
            _blackPixel.LoadTexture("Common/blackpixel");
            _blackPixel.SetSize(1280, 720);
            _blackPixel.SetPosition(640, 360);
            _blackPixel.SetLayer(0.2f);
            // An alpha of 177 out of 255 dims the scene behind the briefing rather than hiding it.
            _blackPixel.SetColor(0, 0, 0, 177);
            _blackPixel.Hide();

            // The modifier is owned by the panel, so Start in Active moves the panel itself.
            _positionModifier = new B2PositionModifier(EaseType.BounceOut);
            _positionModifier.SetOwner(this);

            CreateBriefing();

            base.Load();
        }

        /// <summary>
        /// Creates the briefing of the level
        /// </summary>
        private void CreateBriefing()
        {
            //Retrieves the level and client of the current level
            ClientID clientID = GlobalConfig.Instance.CurrentLevel.client;
            // The client lookup depends on GlobalConfig's current level, so the briefing shows
            // whichever level was current when Load ran.
            ClientData clientData = GlobalConfig.Instance.GetClientData(clientID);
            String language = GlobalConfig.Instance.CurrentLanguage.abbreviation;


            _clientName = new B2Object();
            // Language-specific art sits under a folder named by the language abbreviation; the
            // name texture adds the suffix "name" to the client's asset name, while the photo
            // below uses the bare asset name without a language folder.
            _clientName.LoadTexture("Client/" + language + "/" + clientData.assetName + "name");
            _clientName.SetSize(450, 50);
            _clientName.SetPosition(680, 150);
            _clientName.SetLayer(0.18f);
            _clientName.Hide();


            _clientPhoto = new B2Object();
            _clientPhoto.LoadTexture("Client/" + clientData.assetName);
            _clientPhoto.SetSize(300, 390);
            _clientPhoto.SetPosition(300, 250);
            _clientPhoto.SetLayer(0.18f);
            _clientPhoto.Hide();


            _text = new B2Object();
            _text.LoadTexture("Levels/text/" + language + "/" + GlobalConfig.Instance.CurrentLevel.assetName);
            _text.SetSize(610, 200);
            _text.SetPosition(800, 380);
            _text.SetLayer(0.18f);
            _text.Hide();


            _commands = new B2Object();
            _commands.LoadTexture("Client/" + language + "/commands");
            _commands.SetSize(800, 145);
            _commands.SetPosition(640, 660);
            _commands.SetLayer(0.18f);
            _commands.Hide();


            _help = new B2Object();
            _help.LoadTexture("Client/" + language + "/help");
            _help.SetSize(1260, 710);
            _help.SetPosition(640, 370);
            _help.SetLayer(0.15f);
            _help.Hide();


            _backHelpOption = new B2Object();
            _backHelpOption.LoadTexture("Client/" + language + "/helpbackoption");
            _backHelpOption.SetSize(195, 50);
            _backHelpOption.SetPosition(640, 680);
            _backHelpOption.SetLayer(0.14f);
            _backHelpOption.SetColor(90, 30, 5, 177);
            _backHelpOption.Hide();
        }

        #region Briefing behavior

        /// <summary>
        /// Prepares for the client briefing to start
        /// </summary>
        public void Active()
        {
            Show();
            _blackPixel.Show();

            // The panel travels from (640, 1080) to (640, 370) over one second with a bounce ease.
            // The content and keyboard stay off until the motion ends, so keys pressed during the
            // slide are ignored.
            _positionModifier.Start(new Vector2(640, 370), TimeSpan.FromSeconds(1));
            _positionModifier.OnFinished += ShowBriefing;
        }

        /// <summary>
        /// Shows the content of the briefing of the client
        /// </summary>
        /// <param name="modifier">The position modifier of the briefing</param>
        private void ShowBriefing(B2Modifier modifier)
        {
            // The handler removes itself so each Active call adds exactly one ShowBriefing
            // subscription and reveals the content once.
            modifier.OnFinished -= ShowBriefing;

            B2Engine.Instance.InputManager.AddKeyboardObserver(this);

            _clientName.Show();
            _clientPhoto.Show();
            _text.Show();
            _commands.Show();
        }

        /// <summary>
        /// Encerra o uso de um client
        /// </summary>
        public void Deactive()
        {
            // Removing the observer first stops key handling before the visuals are torn down.
            // Stopping the modifier halts any slide that is still running.
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);

            _blackPixel.Hide();

            _positionModifier.Stop();

            _clientName.Hide();
            _clientPhoto.Hide();
            _text.Hide();
            _commands.Hide();
            _help.Hide();
            _backHelpOption.Hide();

            Hide();
        }

        #endregion

        #region Keyboard interaction methods

        /// <summary>
        /// Handles update related to keyboard interaction
        /// </summary>
        /// <param name="keyboard">Keyboard of a player</param>
        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            // Actions fire when keys are released, not when they are pressed. Each check is a
            // separate if, so several released keys in one update can each take effect.
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

            if (!_showHelp)
            {
                // Escape leaves the briefing and loads the level-select screen with the loading
                // screen in between.
                if (releasedKeys.Contains(B2Keys.Escape))
                    B2Engine.Instance.ScreenLoader.LoadScreen(new LevelScreen(), new LoadingScreen());

                if (releasedKeys.Contains(B2Keys.Enter))
                {
                    if (OnSelectStart != null)
                        OnSelectStart();
                }

                if (releasedKeys.Contains(B2Keys.H))
                {
                    _showHelp = true;
                    _help.Show();
                    _backHelpOption.Show();
                }
            }
            else
            {
                // While help is open, only Enter is handled and it just closes help; Escape and H
                // do nothing until help is closed again.
                if (releasedKeys.Contains(B2Keys.Enter))
                {
                    _showHelp = false;
                    _help.Hide();
                    _backHelpOption.Hide();
                }
            }
        }

        #endregion

        #region Add/Remove from scene

        /// <summary>
        /// Executes the add to scene routine
        /// </summary>
        public override void ExecuteAfterAdditionRoutine()
        {
            // The overlay and briefing parts are not children in the engine's sense, so each must
            // be added to the game world here and removed in the matching removal routine.
            B2Engine.Instance.GameWorld.Add(_blackPixel);
            B2Engine.Instance.GameWorld.Add(_clientPhoto);
            B2Engine.Instance.GameWorld.Add(_clientName);
            B2Engine.Instance.GameWorld.Add(_text);
            B2Engine.Instance.GameWorld.Add(_commands);
            B2Engine.Instance.GameWorld.Add(_help);
            B2Engine.Instance.GameWorld.Add(_backHelpOption);

            base.ExecuteAfterAdditionRoutine();
        }

        /// <summary>
        /// Executes the remove from scene routine
        /// </summary>
        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_blackPixel);
            B2Engine.Instance.GameWorld.Remove(_clientPhoto);
            B2Engine.Instance.GameWorld.Remove(_clientName);
            B2Engine.Instance.GameWorld.Remove(_text);
            B2Engine.Instance.GameWorld.Remove(_commands);
            B2Engine.Instance.GameWorld.Remove(_help);
            B2Engine.Instance.GameWorld.Remove(_backHelpOption);

            base.ExecuteAfterRemovalRoutine();
        }

        #endregion
    }
}
