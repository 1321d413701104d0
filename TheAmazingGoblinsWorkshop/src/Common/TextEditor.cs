/*
 * Collects a short line of typed text for an on-screen box. While active, printable characters
 * arrive through the KeyGrabber char event and are appended, while Backspace and Enter are read
 * from released keys through the keyboard observer. Active subscribes both input paths and
 * Deactive unsubscribes them and clears the text, and each is guarded so a repeated call does
 * nothing. The typed string is mirrored into a separate label drawn over the box, which the editor
 * adds to and removes from the game world, and shows or hides, along with itself. OnFinish is
 * raised when Enter is released and the text meets the minimum length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElsaLio.Core;
using ElsaLio.Graphics;
using TheAmazingGoblinsWorkshop.GameConfig;
using ElsaLio.Input;
using ElsaLio.Util;

namespace TheAmazingGoblinsWorkshop.Common
{
    public class TextEditor : B2Object, IB2KeyboardObserver
    {
        public event TextEditorFinishHandler OnFinish;

        private B2Label _shownText = new B2Label();

        private int _maxLenght = 10;
        private int _minLenght = 3;

        private string _typedText = string.Empty;

        private bool _activated = false;


        public TextEditor()
        {
            // Stored in a field so that Deactive removes the very delegate instance that Active
            // added.
            _receivePressedChar =
                delegate(char incomingChar)
                {
                    // A full text ignores further characters; with the default maximum of 10, an
                    // eleventh key is dropped.
                    if (_typedText.Length >= _maxLenght)
                        return;

                    // Only printable ASCII, space through tilde, is kept, so control characters
                    // such as those from Enter and Backspace are dropped here; those keys are
                    // handled through ProcessKeyboardUpdates instead.
                    if (incomingChar < 32 || incomingChar > 126)
                    {
                        return;
                    }

                    _typedText += incomingChar;
                    SetShownText(_typedText);
                };
        }


        public override void Load()
        {
            LoadTexture("TextEditor/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/texteditor");
            SetSize(600, 215);
            SetLayer(0.100002f);

            _shownText.SetLayer(GetLayer() - 0.00001f);
            _shownText.Text = "_";
            _shownText.SetColor(Microsoft.Xna.Framework.Color.Black);
            // Read after SetSize so the top-left corner reflects the 600 by 215 box; the text
            // starts 70 right of and 90 below that corner.
            _shownText.SetPosition(GetPointCoordinates(DrawingOrigin.TopLeft) + new Microsoft.Xna.Framework.Vector2(70, 90));
            _shownText.Alignment = TextAlignment.Left;
            _shownText.LoadFont("TextEditor/texteditorfont");
            _shownText.Hide();

            base.Load();
        }


        public int MaxLenght
        {
            get { return _maxLenght; }
            set { _maxLenght = value; }
        }


        public int MinLenght
        {
            get { return _minLenght; }
            set { _minLenght = value; }
        }


        public string TypedText
        {
            get { return _typedText; }
        }


        public void Active()
        {
            if (_activated)
                return;

            _activated = true;

            Show();

            KeyGrabber.InboundCharEvent += _receivePressedChar;
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }


        public void Deactive()
        {
            if (!_activated)
                return;

            // Clearing here means the next Active starts with an empty box and a lone cursor.
            _typedText = string.Empty;
            SetShownText(_typedText);

            _activated = false;

            Hide();

            KeyGrabber.InboundCharEvent -= _receivePressedChar;
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }


        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_shownText);

            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_shownText);

            base.ExecuteAfterRemovalRoutine();
        }


        #region IB2Visible
        public override void Show()
        {
            _shownText.Show();
            base.Show();
        }

        public override void Hide()
        {
            _shownText.Hide();
            base.Hide();
        }
        #endregion


        #region IB2KeyboardObserver Members

        /// <summary>
        /// Enter does not clear or deactivate the editor, so the OnFinish handler decides what
        /// follows; with fewer than MinLenght characters the key is ignored.
        /// </summary>
        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

            // Finish typing
            if (releasedKeys.Contains(B2Keys.Enter) && _typedText.Length >= _minLenght)
            {
                if (OnFinish != null)
                    OnFinish(this);
            }

            if (releasedKeys.Contains(B2Keys.Back) && _typedText.Length > 0)
            {
                _typedText = _typedText.Remove(_typedText.Length - 1);
                SetShownText(_typedText);
            }
        }

        #endregion


        private Action<char> _receivePressedChar;


        /// <summary>
        /// Appends an underscore cursor only while there is room: with a maximum of 10, "abc" shows
        /// as "abc_", while a full 10-character text shows without it.
        /// </summary>
        private void SetShownText(string text)
        {
            _shownText.Text = text;

            if (_shownText.Text.Length < MaxLenght)
                _shownText.Text += '_';
        }
    }
}
