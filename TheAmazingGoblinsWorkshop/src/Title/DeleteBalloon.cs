/*
 * Confirmation balloon that pops in with a scale ease and then waits for a key. Releasing D raises
 * OnSelectDelete and releasing Escape raises OnSelectCancel, and either key first calls Deactive
 * to hide the balloon and stop taking input.
 */
using System.Collections.Generic;
using ElsaLio.Core;
using ElsaLio.Input;
using ElsaLio.Modifier;

namespace TheAmazingGoblinsWorkshop.Title
{
    public class DeleteBalloon : B2Object, IB2KeyboardObserver
    {        
        public event OptionSelectedHandler OnSelectDelete;
        public event OptionSelectedHandler OnSelectCancel;

        B2ScaleModifier _scaleModifier;
      
        public override void Load()
        {
            SetSize(220, 195);
            SetPosition(3200, 360);
            SetLayer(0.49f);

            Hide();
            _scaleModifier = new B2ScaleModifier(EaseType.CubicEaseOut);
            _scaleModifier.SetOwner(this);

            base.Load();
        }

        public void Active()
        {
            Show();
            // Grows from scale 0 to 1 over half a second; Deactive stops the ease, so closing
            // during the pop-in does not leave it running.
            _scaleModifier.Start(0, 1, System.TimeSpan.FromSeconds(0.5f));
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }

        public void Deactive()
        {
            Hide();
            _scaleModifier.Stop();
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        } 

        #region IB2KeyboardObserver Members
        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

            if(releasedKeys.Contains(B2Keys.D))
            {
                // Deactive runs before the event, so the balloon is already hidden and
                // unsubscribed when the handlers run.
                Deactive();
                if(OnSelectDelete != null)
                    OnSelectDelete();
            }

            if(releasedKeys.Contains(B2Keys.Escape))
            {
                Deactive();
                if(OnSelectCancel != null)
                    OnSelectCancel();
            }
        }
        #endregion
    }
}
