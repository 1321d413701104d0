/*
 * Full-screen credits panel. When shown, it plays its own theme, fades from transparent to white
 * over half a second and listens for the B key. On B it stops listening, raises OnHide, switches
 * back to the title theme and hides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElsaLio.Input;
using ElsaLio.Core;
using ElsaLio.Modifier;
using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.Title
{
    public class Credits : B2Object, IB2KeyboardObserver
    {
        public event OptionSelectedHandler OnHide;

        private B2ColorModifier _colorModifier;

        public override void Load()
        {
            // The modifier is created before Hide is called below, because the overridden Hide
            // stops it and would otherwise find it null.
            _colorModifier = new B2ColorModifier(EaseType.Linear);
            _colorModifier.SetOwner(this);

            SetSize(1280f, 720f);

            Hide();

            base.Load();
        }

        public override void Show()
        {
            TitleSounds.Instance.ThemesSoundBank.PlayCue("creditstheme");

            B2Engine.Instance.InputManager.AddKeyboardObserver(this);

            _colorModifier.Start(Color.Transparent, Color.White, TimeSpan.FromSeconds(0.5));

            base.Show();
        }

        public override void Hide()
        {
            // Stopping the fade means hiding mid-fade leaves no animation running on the hidden
            // panel.
            _colorModifier.Stop();

            base.Hide();
        }

        private void Deactive()
        {
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);

            if (OnHide != null)
                OnHide();

            TitleSounds.Instance.ThemesSoundBank.PlayCue("tagwtheme");

            Hide();
        }

        public void ProcessKeyboardUpdates(ElsaLio.Input.B2Keyboard keyboard)
        {
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

            if (releasedKeys.Contains(B2Keys.B))
                Deactive();
        }
    }
}
