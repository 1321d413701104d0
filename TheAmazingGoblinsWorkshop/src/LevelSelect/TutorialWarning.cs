/*
 * Modal prompt: a localized panel over a translucent black overlay that covers the whole view.
 * Active shows both and subscribes to keyboard input, and Deactive hides them and unsubscribes.
 * While subscribed, releasing Escape raises OnSelectClose and releasing Enter raises OnSelectPlay.
 * The Show and Hide overrides keep the overlay's visibility in step with the panel.
 */
using System.Collections.Generic;
using ElsaLio.Core;
using ElsaLio.Input;

namespace TheAmazingGoblinsWorkshop.LevelSelect
{
    public class TutorialWarning : B2Object, IB2KeyboardObserver
    {
        public event OptionSelectedHandler OnSelectClose;
        public event OptionSelectedHandler OnSelectPlay;

        B2Object _blackPixel;

        #region B2Object Members
        public override void Load()
        {
            string language = GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation;
            LoadTexture("Tutorial/"+language+"/tutorialwarning");
            SetSize(700, 415);
            SetPosition(640, 360);
            SetLayer(0.1f);

            _blackPixel = new B2Object();
            _blackPixel.LoadTexture("Common/blackPixel");
            _blackPixel.SetSize(1280, 720);
            _blackPixel.SetPosition(640, 360);
            _blackPixel.SetLayer(0.12f);
            _blackPixel.Hide();
            // Black at alpha 177 of 255 dims the whole 1280x720 view behind the prompt by about
            // 69%.
            _blackPixel.SetColor(0, 0, 0, 177);

            // Starts hidden; because this is the overridden Hide, the overlay is hidden too, and
            // the prompt stays invisible until Active.
            Hide();
            
            base.Load();            
        }

        public override void Show()
        {
            // The overlay is shown alongside the panel, so the view is dimmed only while the
            // prompt is visible.
            _blackPixel.Show();
            base.Show();
        }

        public override void Hide()
        {
            _blackPixel.Hide();
            base.Hide();
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_blackPixel);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_blackPixel);
            base.ExecuteAfterRemovalRoutine();
        }
        #endregion      

        public void Active()
        {
            Show();
            // Showing alone does not take input; keys reach ProcessKeyboardUpdates only between
            // Active and Deactive.
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }

        public void Deactive()
        {
            Hide();
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }

        #region IB2KeyboardObserver Members
        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

            // Both keys are checked on the same update, so releasing both at once raises both
            // events. This class does not hide itself here, so the prompt stays shown and
            // subscribed until Deactive is called.
            if(releasedKeys.Contains(B2Keys.Escape))
            {                
                if(OnSelectClose != null)
                    OnSelectClose();
            }

            if(releasedKeys.Contains(B2Keys.Enter))
            {                
                if(OnSelectPlay != null)
                    OnSelectPlay();
            }
        }
        #endregion
    }
}
