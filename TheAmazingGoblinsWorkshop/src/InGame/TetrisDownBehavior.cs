/*
 * Drives a falling piece on a timer: a looping chronometer calls MoveDown on the tetraminoe at
 * each mark, and while Down is held the mark shrinks to 35 ms. Start, Pause, Resume and Stop pair
 * chronometer control with keyboard observer registration. A ground touch is tolerated once, but a
 * second touch with no ProcessFall between the two unpins the piece and stops the behavior.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Util;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;
using TAGWData.Bosses;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class TetrisDownBehavior : IB2KeyboardObserver
    {
        private Tetraminoe _tetraminoe;
        private bool _touchedTheGround = false;
        private B2Chronometer _chronometer = new B2Chronometer();
        /// <summary>
        /// Default delay, replaced by the boss's delay in campaign mode.
        /// </summary>
        private TimeSpan _moveDownInterval = TimeSpan.FromSeconds(BossData.defaultFallDelay);
        private TimeSpan _moveDownMinInterval = TimeSpan.FromMilliseconds(35);

        public TetrisDownBehavior(Tetraminoe tetraminoe)
        {
            _tetraminoe = tetraminoe;
        }

        internal void Start()
        {
            _chronometer.Start(_moveDownInterval);
            _chronometer.IsLoop = true;
            _chronometer.OnMarkReached += MoveTetraminoeDown;
            if (GameConfig.GlobalConfig.Instance.GameMode == GameMode.Campaign)
            {
                var level = GameConfig.GlobalConfig.Instance.CurrentLevel;
                var boss = GameConfig.GlobalConfig.Instance.GetBossData(level.boss);

                // The chronometer was already started with the default delay above, so this value
                // applies from the next keyboard update that sets the mark.
                _moveDownInterval = TimeSpan.FromSeconds(boss.fallDelay);
            }

            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }

        internal void Stop()
        {
            _chronometer.Stop();
            _chronometer.OnMarkReached -= MoveTetraminoeDown;
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }

        internal void Pause()
        {
            _chronometer.Pause();
            // Removing the observer keeps Down from changing the mark while paused.
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }

        internal void Resume()
        {
            _chronometer.Resume();
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }

        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            List<B2Keys> keys = keyboard.GetPressedKeys();

            // The mark is reset on every keyboard update, so releasing Down restores the normal
            // delay on the next update.
            if (keys.Contains(B2Keys.Down))
                _chronometer.SetMark(_moveDownMinInterval);
            else
                _chronometer.SetMark(_moveDownInterval);
        }

        private void MoveTetraminoeDown(B2Chronometer chronometer)
        {
            _tetraminoe.MoveDown();
        }

        /// <summary>
        /// Processa o toque da peça no chão
        /// </summary>
        internal void ProcessGroundTouch()
        {
            // Example: a touch sets the flag and a ProcessFall clears it, while a touch followed
            // directly by another touch unpins the components and stops.
            if (!_touchedTheGround)
            {
                _touchedTheGround = true;
            }
            else
            {
                _tetraminoe.UnpinComponents();
                Stop();
            }
        }

        //Processa a queda da peça, processamento após o tetraminoe ser movido para o layout. 
        internal void ProcessFall()
        {
            _touchedTheGround = false;
        }

    }
}
