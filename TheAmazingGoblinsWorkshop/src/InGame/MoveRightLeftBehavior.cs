/*
 * Moves a piece one column left or right while an arrow key is held, repeating no faster than one
 * step per 100 ms in each direction. A press moves the piece at once and locks that direction. The
 * direction's chronometer then clears the lock at its mark and stops, so a held key moves again on
 * the first keyboard update after the mark. Start must run before any lock can clear, since it
 * attaches the unlock handlers that Stop detaches. Pause and Resume leave the handlers in place
 * and only suspend the keyboard feed and the timers.
 */
using System;
using System.Linq;
using ElsaLio.Input;
using ElsaLio.Util;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class MoveRightLeftBehavior : IB2KeyboardObserver
    {
        Tetraminoe _tetraminoe;
        bool _keyboardRightLocked = false;
        bool _keyboardLeftLocked = false;

        B2Chronometer _leftChronometer = new B2Chronometer();
        B2Chronometer _rightChronometer = new B2Chronometer();

        TimeSpan _moveInterval = TimeSpan.FromMilliseconds(100);

        public MoveRightLeftBehavior(Tetraminoe tetraminoe)
        {
            _tetraminoe = tetraminoe;
        }

        internal void Start()
        {
            ElsaLio.Core.B2Engine.Instance.InputManager.AddKeyboardObserver(this);
            _leftChronometer.OnMarkReached += UnlockLeftKeyboard;
            _rightChronometer.OnMarkReached += UnlockRightKeyboard;
        }
        internal void Stop()
        {
            ElsaLio.Core.B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            _leftChronometer.OnMarkReached -= UnlockLeftKeyboard;
            _rightChronometer.OnMarkReached -= UnlockRightKeyboard;
        }
        internal void Pause()
        {
            ElsaLio.Core.B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            _leftChronometer.Pause();
            _rightChronometer.Pause();
        }
        internal void Resume()
        {
            ElsaLio.Core.B2Engine.Instance.InputManager.AddKeyboardObserver(this);
            _leftChronometer.Resume();
            _rightChronometer.Resume();
        }

        private void UnlockLeftKeyboard(B2Chronometer chronometer)
        {
            _keyboardLeftLocked = false;
            chronometer.Stop();
        }
        private void UnlockRightKeyboard(B2Chronometer chronometer)
        {
            _keyboardRightLocked = false;
            chronometer.Stop();
        }

        public void ProcessKeyboardUpdates(ElsaLio.Input.B2Keyboard keyboard)
        {
            var pressedKeys = keyboard.GetPressedKeys();

            // Left is tested first, so with both keys held Left wins unless it is locked, in which
            // case Right may move in the same update.
            if (pressedKeys.Contains(B2Keys.Left) && !_keyboardLeftLocked)
            {
                _leftChronometer.Start(_moveInterval);
                _keyboardLeftLocked = true;
                _tetraminoe.MoveLeft();
            }
            else if(pressedKeys.Contains(B2Keys.Right) && !_keyboardRightLocked)
            {
                _rightChronometer.Start(_moveInterval);
                _keyboardRightLocked = true;
                _tetraminoe.MoveRight();
            }
        }
    }
}
