/*
 * Turns a piece left on a released A key or right on a released S key, then ignores further
 * releases for 50 ms. Each turn attaches an unlock handler to the chronometer. At the mark, that
 * handler detaches itself, resets the chronometer and clears the lock. Releases during the lock
 * are dropped, not queued. Pause halts the chronometer as well as the keyboard feed, so a pending
 * lock lasts until Resume.
 */
using System;
using System.Linq;
using ElsaLio.Input;
using ElsaLio.Util;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class TetrisTurnBehavior : IB2KeyboardObserver
    {
        Tetraminoe _tetraminoe;
        B2Chronometer _chronometer = new B2Chronometer();
        /// <summary>
        /// Set for the 50 ms after each turn.
        /// </summary>
        bool _keyboardLocked = false;

        public TetrisTurnBehavior(Tetraminoe tetraminoe)
        {
            _tetraminoe = tetraminoe;
        }

        public void ProcessKeyboardUpdates(ElsaLio.Input.B2Keyboard keyboard)
        {
            if (_keyboardLocked) return;
            var releasedKeys = keyboard.GetReleasedKeys();

            // A is tested first, so releasing both keys in one update turns the piece left only.
            if (releasedKeys.Contains(B2Keys.A))
            {
                _tetraminoe.TurnLeft();
                _keyboardLocked = true;
                _chronometer.Start(TimeSpan.FromMilliseconds(50));
                _chronometer.OnMarkReached += UnlockKeyboard;
            }
            else if (releasedKeys.Contains(B2Keys.S))
            {
                _tetraminoe.TurnRight();
                _keyboardLocked = true;
                _chronometer.Start(TimeSpan.FromMilliseconds(50));
                _chronometer.OnMarkReached += UnlockKeyboard;
            }
        }

        private void UnlockKeyboard(B2Chronometer chronometer)
        {
            chronometer.OnMarkReached -= UnlockKeyboard;
            chronometer.Reset();
            _keyboardLocked = false;
        }

        internal void Start()
        {
            ElsaLio.Core.B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }
        internal void Stop()
        {
            ElsaLio.Core.B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }
        internal void Pause()
        {
            _chronometer.Pause();
            ElsaLio.Core.B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }
        internal void Resume()
        {
            _chronometer.Resume();
            ElsaLio.Core.B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }
    }
}
