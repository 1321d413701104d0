/*
 * Lets the player pick, create or delete a profile in one of three slots, and saves any change
 * before returning to the main menu. The menu object is given this scene and reports the current
 * slot through SetHighlightedProfile. Deleting and creating are modal: keyboard input is removed
 * and a dimming overlay is shown, and ReactiveScene restores both. The _modified flag is cleared
 * on gaining focus and set by logging in, deleting or creating. On leaving, an unchanged scene
 * moves to the main menu at once, while a changed one first saves on a separate thread and moves
 * when the save reports back.
 */
using System;
using System.Threading;
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Input;
using ElsaLio.Modifier;
using Microsoft.Xna.Framework;
using TAGWData.Profile;
using TheAmazingGoblinsWorkshop.Common;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.Title
{
    /// <summary>
    /// Represents the scene of profiles selection and edition.
	/// </summary>
    public class ProfileScene : Scene, IB2KeyboardObserver
    {
        B2Object _deleteWarning;
        B2Object _backWarning;
        DeleteBalloon _deleteBalloon;
        /// <summary>
        /// Set only through SetHighlightedProfile; until then it holds the enum's default value.
        /// </summary>
        ProfileID _highlightedProfile;
        ProfileMenu _profileMenu;
        /// <summary>
        /// Full-scene overlay used to dim the scene during the delete balloon, the text editor and
        /// saving.
        /// </summary>
        B2Object _blackPixel;
        TextEditor _textEditor;
        B2Object _savingWarning;
        B2Label[] _labels;

        /// <summary>
        /// Decides whether leaving needs a save; it is cleared each time the scene gains focus.
        /// </summary>
        bool _modified = false;
		/// <summary>
		/// Inicializes a new instance of the <see cref="TheAmazingGoblinsWorkshop.Title.ProfileScene"/> class.
		/// </summary>
		/// <param name="titleScreen">Title screen.</param>
        public ProfileScene(TitleScreen titleScreen)
            : base(titleScreen)
        {
            Position = new Vector2(3200f, 360f);
        }

        public override void Active()
        {
            // Refreshes the slot names each time the scene is activated, so changes made elsewhere
            // show up.
            AdjustProfileLabels();

            base.Active();
        }

        public override void Load()
        {
            B2Object background = new B2Object();
            background.LoadTexture("Profile/background");
            background.SetSize(1280f, 720f);
            background.SetPosition(Position);
            background.SetLayer(0.99f);
            AddObject(background);

            B2Object profileBoard = new B2Object();
            profileBoard.LoadTexture("Profile/profileboard");
            profileBoard.SetSize(880f, 575f);
            profileBoard.SetPosition(3340f, 400f);
            profileBoard.SetLayer(0.98f);
            AddObject(profileBoard);

            _deleteWarning = new B2Object();
            _deleteWarning.SetSize(170f, 190f);
            _deleteWarning.SetPosition(2925f, 440f);
            _deleteWarning.SetLayer(0.97f);
            AddObject(_deleteWarning);

            _backWarning = new B2Object();
            _backWarning.SetSize(230f, 90f);
            _backWarning.SetPosition(3125f, 565f);
            _backWarning.SetLayer(0.97f);
            AddObject(_backWarning);

            _blackPixel = new B2Object();
            _blackPixel.LoadTexture("Common/blackpixel");
            _blackPixel.SetSize(1280f, 720f);
            _blackPixel.SetPosition(Position);
            _blackPixel.SetLayer(0.50f);
            _blackPixel.Hide();
            // Alpha 177 out of 255 makes the overlay partly see-through black.
            _blackPixel.SetColor(0, 0, 0, 177);
            AddObject(_blackPixel);

            _deleteBalloon = new DeleteBalloon();
            _deleteBalloon.OnSelectCancel += ProcessDeleteCancel;
            _deleteBalloon.OnSelectDelete += ProceedDeletion;
            AddObject(_deleteBalloon);

            _savingWarning = new B2Object();
            // Size is 300 by 150.
            _savingWarning.SetSize(150f * 2f, 75f * 2f);
            _savingWarning.SetPosition(Position);
            _savingWarning.SetLayer(0.4f);
            _savingWarning.Hide();
            AddObject(_savingWarning);

            _textEditor = new TextEditor();
            _textEditor.SetPosition(Position);
            _textEditor.Hide();
            AddObject(_textEditor);

            // The menu receives this scene so it can call back into it.
            _profileMenu = new ProfileMenu(this);
            AddObject(_profileMenu);

            _labels = new B2Label[3];
            for (int i = 0; i < 3; i++)
            {
                _labels[i] = new B2Label();
                _labels[i].LoadFont("Profile/profilenamefont");
                // Labels sit at x 3090, 3340 and 3590 with y 300; the middle one shares the
                // profile board's x of 3340.
                _labels[i].SetPosition(3090 + 250 * i, 300);
                _labels[i].SetLayer(0.95f);
                _labels[i].SetColor(90, 30, 5);
                AddObject(_labels[i]);
            }
            // Must come after the loop, since AdjustProfileLabels writes into every element of
            // _labels.
            AdjustProfileLabels();

            base.Load();
        }

        public override void LoadDynamicTextures()
        {
            string abbreviation = GlobalConfig.Instance.CurrentLanguage.abbreviation;

            _deleteWarning.LoadTexture("Profile/" + abbreviation + "/deletewarning");
            _backWarning.LoadTexture("Profile/" + abbreviation + "/backwarning");
            _deleteBalloon.LoadTexture("Profile/" + abbreviation + "/deleteballoon");
            _savingWarning.LoadTexture("Common/" + abbreviation + "/savingwarning");

            base.LoadDynamicTextures();
        }

        public void AdjustProfileLabels()
        {
            // Slots 0, 1 and 2 are cast to ProfileID; an empty slot shows " - ", otherwise the
            // stored profile name.
            for (int i = 0; i < 3; i++)
                if (GlobalConfig.Instance.IsProfileSlotEmpty((ProfileID)i))
                    _labels[i].Text = " - ";
                else
                    _labels[i].Text = GlobalConfig.Instance.GetProfile((ProfileID)i).name;
        }

        void MoveToMainMenu()
        {
            // Without changes nothing is saved and the move happens at once.
            if (!_modified) ProceedMoving();
            else
            {
                // The scene stops listening at once, so no key pressed during the save starts
                // another one.
                B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
                _blackPixel.Show();
                _savingWarning.Show();
                // Subscribing before the thread starts means a save that completes quickly still
                // reaches the handler; overload resolution picks the bool version here.
                GlobalConfig.Instance.OnSaved += ProceedMoving;
                Thread saveThread = new Thread(GlobalConfig.Instance.Save);
                saveThread.Start();
            }
        }

        void ProceedMoving()
        {
            TitleScreen.MoveToScene(TitleScreen.SceneKind.MainMenu);
        }

        /// <summary>
        /// The success flag is not read, so the move to the main menu happens whether or not the
        /// save succeeded.
        /// </summary>
        void ProceedMoving(bool sucessfull)
        {
            _savingWarning.Hide();
            _blackPixel.Hide();
            // Unsubscribing keeps later saves from triggering another move to the main menu.
            GlobalConfig.Instance.OnSaved -= ProceedMoving;
            TitleScreen.MoveToScene(TitleScreen.SceneKind.MainMenu);
        }

        public override void ExecuteOnGainFocusRoutine()
        {
            _modified = false;
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);

            base.ExecuteOnGainFocusRoutine();
        }

        /// <summary>
        /// If nobody is logged in, the first non-empty slot in enum order is logged.
        /// </summary>
        public override void ExecuteOnLoseFocusRoutine()
        {
            if (GlobalConfig.Instance.LoggedProfile == null)
                foreach (ProfileID profile in Enum.GetValues(typeof(ProfileID)))
                {
                    if (!GlobalConfig.Instance.IsProfileSlotEmpty(profile))
                    {
                        GlobalConfig.Instance.LogProfile(profile);
                        break;
                    }
                }
            // Runs on every focus loss, after the login check, whether or not anything changed.
            TitleScreen.ChangeLanguage();
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);

            base.ExecuteOnLoseFocusRoutine();
        }

        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            var releasedKeys = keyboard.GetReleasedKeys();

            if (releasedKeys.Contains(B2Keys.Escape))
                MoveToMainMenu();

            // Left moves the menu downwards and Right moves it upwards; each check is independent,
            // so several keys released together all act.
            if (releasedKeys.Contains(B2Keys.Left))
                _profileMenu.MoveDownwards();

            if (releasedKeys.Contains(B2Keys.Right))
                _profileMenu.MoveUpwards();

            if (releasedKeys.Contains(B2Keys.Enter))
                ProcessChoice();

            // D does nothing on an empty slot, so the balloon only opens for an existing profile.
            if (releasedKeys.Contains(B2Keys.D) && !GlobalConfig.Instance.IsProfileSlotEmpty(_highlightedProfile))
                ShowDeleteBalloon();
        }

        void ProcessChoice()
        {
            // Enter on an empty slot starts creating a profile; on an occupied slot it logs that
            // profile in and leaves.
            if (GlobalConfig.Instance.IsProfileSlotEmpty(_highlightedProfile))
                RequestNewProfile();
            else
            {
                // Logging in counts as a change, so leaving through this path saves first.
                _modified = true;
                GlobalConfig.Instance.LogProfile(_highlightedProfile);
                MoveToMainMenu();
            }
        }

        public void SetHighlightedProfile(ProfileID profileID)
        {
            _highlightedProfile = profileID;
        }

        void ShowDeleteBalloon()
        {
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            _blackPixel.Show();
            _deleteBalloon.Active();
            // The balloon is placed 100 units left of the highlighted option, at a fixed y of 100.
            _deleteBalloon.SetPosition(_profileMenu.HighlightedOption.GetPosition().X - 100f, 100f);
        }

        void ProcessDeleteCancel()
        {
            _blackPixel.Hide();
            // Restores input and refreshes labels without deleting anything.
            ReactiveScene();
        }

        void ProceedDeletion()
        {
            _modified = true;
            GlobalConfig.Instance.DeleteProfile(_highlightedProfile);
            // When the last profile is deleted the scene goes straight to the text editor, keeping
            // the overlay and input off, and the new profile is created in the now empty
            // highlighted slot.
            if (GlobalConfig.Instance.CountProfiles() != 0) ReactiveScene();
            else RequestNewProfile();
        }

        /// <summary>
        /// This undoes the modal state from ShowDeleteBalloon and RequestNewProfile: it removes the
        /// dimming, refreshes the labels and resumes key input.
        /// </summary>
        void ReactiveScene()
        {
            _blackPixel.Hide();
            AdjustProfileLabels();
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }

        void RequestNewProfile()
        {
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            _blackPixel.Show();
            _textEditor.Active();
            // CreateProfile removes this handler when it runs, so each request leaves exactly one
            // subscription.
            _textEditor.OnFinish += CreateProfile;
        }

        void CreateProfile(TextEditor editor)
        {
            _modified = true;
            editor.OnFinish -= CreateProfile;
            // The typed text becomes the name of the profile created in the highlighted slot.
            GlobalConfig.Instance.CreateNewProfile(editor.TypedText, _highlightedProfile);
            editor.Deactive();
            // Returns the scene to normal input and shows the new name in the labels.
            ReactiveScene();
        }
    }
}
