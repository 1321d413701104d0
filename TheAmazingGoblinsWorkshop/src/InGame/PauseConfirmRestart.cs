/*
 * Shows a language-specific restart confirmation box and, while it is active, reads released keys:
 * Enter reloads the in-game screen behind a loading screen, and Escape raises OnSelectCancel.
 * Active and Deactive pair the keyboard registration with Show and Hide, so key input arrives only
 * while the box is shown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ElsaLio.Core;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class PauseConfirmRestart : B2Object, IB2KeyboardObserver
    {
        public event OptionSelected OnSelectCancel;

        public void Active()
        {
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);

            Show();
        }

        public void Deactive()
        {
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);

            Hide();
        }

        public override void Load()
        {
            LoadTexture(string.Format("Pause/{0}/confirmrestart", GlobalConfig.Instance.CurrentLanguage.abbreviation));
            SetSize(600, 300);
            SetPosition(640, 360);
            SetLayer(0.25f);
            
            base.Load();
        }

        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            // Both keys are tested separately, so releasing Enter and Escape in the same update
            // acts on both. The cancel event is raised only if something has subscribed to it.
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

                if (releasedKeys.Contains(B2Keys.Enter))
                    B2Engine.Instance.ScreenLoader.LoadScreen(new InGameScreen(), new Loading.LoadingScreen());

                if (releasedKeys.Contains(B2Keys.Escape))
                    if (OnSelectCancel != null)
                        OnSelectCancel();
        }
    }
}
