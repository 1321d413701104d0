/*
 * Runs the title scene. It builds the backdrop, logo and pulsing press-start prompt, along with a
 * hidden overlay, name editor, saving notice and calibration image, then animates them when the
 * scene gains focus. The logo drops in with a bounce, and once it lands the calibration image
 * fades in. Releasing Enter either goes straight to the main menu or, when the logged profile was
 * created automatically, asks for a name through the text editor. That name becomes profile One,
 * which is saved on a background thread; the save's OnSaved callback then moves on to the main
 * menu or asks for the name again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElsaLio.Input;
using ElsaLio.Core;
using ElsaLio.Modifier;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using TheAmazingGoblinsWorkshop.Common;
using TAGWData.Profile;

namespace TheAmazingGoblinsWorkshop.Title
{
    public class TitleScene : Scene, IB2KeyboardObserver
    {
        private B2Object _pressStart;
        private B2ScaleModifier _scaleModifier;
        private B2PositionModifier _positionModifier;
        private B2Object _calibration;
        private B2ColorModifier _calibrationColorModifier;
        private TextEditor _textEditor;
        private B2Object _blackPixel;
        private B2Object _savingWarning;

        public TitleScene(TitleScreen titleScreen)
            : base(titleScreen)
        {
            // The centre of the 1280 by 720 screen; the background, editor, overlay and saving
            // notice are all placed on it.
            Position = new Vector2(640f, 360f);
        }
        public override void Load()
        {
            B2Object background = new B2Object();
            background.LoadTexture("TitleScene/background");
            background.SetSize(1280, 720);
            background.SetPosition( Position);
            background.SetLayer(1);
            AddObject( background);

            B2Object brand = new B2Object();
            brand.LoadTexture("TitleScene/brand");
            brand.SetSize(925, 180);
            // With a top origin its top edge starts at y = -10, and the position modifier later
            // moves it down to 250.
            brand.SetPosition(640, -10);
            brand.SetDrawingOrigin(DrawingOrigin.Top);
            brand.SetLayer(0.99f);
            AddObject( brand);

            B2Object pressStartBackground = new B2Object();
            pressStartBackground.LoadTexture("TitleScene/pressstartbackground");
            pressStartBackground.SetSize(690, 230);
            pressStartBackground.SetPosition( 640, 513);
            pressStartBackground.SetLayer(0.99f);
            AddObject( pressStartBackground);

            // No texture is loaded here; LoadDynamicTextures picks it by the current language, as
            // it does for the saving notice.
            _pressStart = new B2Object();
            _pressStart.SetSize(320, 70);
            _pressStart.SetPosition( 640, 500);
            _pressStart.SetLayer(0.98f);
            AddObject( _pressStart);

            _textEditor = new TextEditor();
            _textEditor.SetPosition(Position);
            _textEditor.Load();
            _textEditor.Hide();
            AddObject(_textEditor);

            _blackPixel = new B2Object();
            _blackPixel.LoadTexture("Common/blackpixel");
            _blackPixel.SetPosition(Position);
            _blackPixel.SetSize(1280, 720);
            // Layers 0.5 and 0.49 put the overlay and saving notice in a band of their own, apart
            // from the title art at 0.98 to 1.
            _blackPixel.SetLayer(0.5f);
            _blackPixel.Hide();
            // An alpha of 177 out of 255 darkens whatever lies below the overlay by about 69
            // percent.
            _blackPixel.SetColor(0, 0, 0, 177);
            AddObject(_blackPixel);

            _savingWarning = new B2Object();
            _savingWarning.SetPosition(Position);
            _savingWarning.SetLayer(0.49f);
            _savingWarning.SetSize(414, 145);
            _savingWarning.Hide();
            AddObject(_savingWarning);

            _calibration = new B2Object();
            _calibration.LoadTexture("TitleScene/" + GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation + "/calibration");
            _calibration.SetSize(395, 210);
            _calibration.SetPosition(1070, 265);
            _calibration.SetLayer(0.98f);
            _calibration.Hide();
            AddObject(_calibration);

            _calibrationColorModifier = new B2ColorModifier(EaseType.Linear);
            _calibrationColorModifier.SetOwner(_calibration);

            _scaleModifier = new B2ScaleModifier(EaseType.BackInOut);
            _scaleModifier.SetOwner(_pressStart);

            _positionModifier = new B2PositionModifier(EaseType.BounceOut);
            _positionModifier.SetOwner(brand);

            base.Load();
        }
        public override void LoadDynamicTextures()
        {
            // Only these two textures are loaded here, while the calibration image takes its
            // language once, in Load.
            string lang = GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation;

            _pressStart.LoadTexture("TitleScene/" + lang + "/pressstart");
            _savingWarning.LoadTexture("Common/" + lang + "/savingwarning");
        }
        public override void ExecuteOnGainFocusRoutine()
        {
            _scaleModifier.Start(1f, 1.2f, TimeSpan.FromSeconds(1));
            _scaleModifier.SetLoop(true, true);

            _positionModifier.Start(new Vector2(640, 250), TimeSpan.FromSeconds(2));
            // Subscribed on each focus gain; ShowCalibration unsubscribes itself, so the fade runs
            // once per drop.
            _positionModifier.OnFinished += ShowCalibration;

            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
            base.ExecuteOnGainFocusRoutine();
        }
        public override void ExecuteOnLoseFocusRoutine()
        {
            // Only the pulse and the keyboard observer are stopped here; the logo drop and
            // calibration fade are left running.
            _scaleModifier.Stop();
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            base.ExecuteOnLoseFocusRoutine();
        }
        private void ShowCalibration(B2Modifier modifier)
        {
            modifier.OnFinished -= ShowCalibration;
            _calibration.Show();
            _calibrationColorModifier.Start(Color.Transparent, Color.White, TimeSpan.FromSeconds(0.5));
        }
        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();
            // Reacts when Enter is released, not while it is held down.
            if (releasedKeys.Contains(B2Keys.Enter))
            {
                ProcessEnterPressed();
            }
        }
        private void ProcessEnterPressed()
        {
            // The scene stops listening first, so further Enter releases cannot start a second
            // name request or scene change while this one runs.
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            // Only a profile flagged as automatically created is sent through name entry before
            // the menu.
            if (GameConfig.GlobalConfig.Instance.LoggedProfile.automaticallyCreated)
            {
                RequestNewProfile();
            }
            else
            {
                TitleScreen.MoveToScene(TitleScreen.SceneKind.MainMenu);
            }
        }
        private void RequestNewProfile()
        {
            _blackPixel.Show();
            // StartCreateProfile drops this subscription when the editor finishes, so each request
            // handles exactly one finish.
            _textEditor.OnFinish += StartCreateProfile;
            _textEditor.Active();
        }
        private void StartCreateProfile(TextEditor editor)
        {
            editor.OnFinish -= StartCreateProfile;
            _savingWarning.Show();

            // The typed name always goes to profile slot One, which is then made the logged
            // profile.
            GameConfig.GlobalConfig.Instance.CreateNewProfile( editor.TypedText, ProfileID.One);
            GameConfig.GlobalConfig.Instance.LogProfile(TAGWData.Profile.ProfileID.One);

            // Subscribed before the thread starts, so the save result cannot arrive while nothing
            // is listening.
            GameConfig.GlobalConfig.Instance.OnSaved += FinishProfileCreation;

            // The editor is put away before the save starts, so a failed save can open it again.
            editor.Deactive();

            // Saving runs off the calling thread, and the saving notice stays up until
            // FinishProfileCreation hides it.
            System.Threading.Thread saveThread = new System.Threading.Thread(GameConfig.GlobalConfig.Instance.Save);
            saveThread.Start();
        }
        private void FinishProfileCreation(bool sucessfull)
        {
            // The handler is removed whatever the result; after a failure the name is asked for
            // again, and Enter on it saves once more.
            GameConfig.GlobalConfig.Instance.OnSaved -= FinishProfileCreation;
            _savingWarning.Hide();
            if (sucessfull)
            {
                // On failure the overlay stays shown, because RequestNewProfile brings the editor
                // back over it.
                _blackPixel.Hide();
                TitleSounds.Instance.UpdateVolumes();
                TitleScreen.MoveToScene(TitleScreen.SceneKind.MainMenu);
            }
            else
            {
                Console.WriteLine("Nao foi possivel salvar");
                RequestNewProfile();
            }
        }
    }
}
