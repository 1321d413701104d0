using System;
using ElsaLio.Core;
using ElsaLio.Util;
using ElsaLio.Modifier;
using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.Common
{
    /// <summary>
    /// Slides an owner object from the initial to the final position. If IsToComeback is true, it
    /// waits WaitTime and slides back. States run RotateIn, Waiting, RotateOut, Stopped; without
    /// comeback, RotateIn goes straight to Stopped.
    /// </summary>
    public class WheelBehavior
    {
        protected enum WheelState
        {
            RotateIn,
            Waiting,
            RotateOut,
            Stopped
        }
        public delegate void WheelStoppedHandler(WheelBehavior wheelBehavior);

        private TimeSpan _waitTime = TimeSpan.FromSeconds(1);
        private TimeSpan _movementTime = TimeSpan.FromSeconds(0.5);

        private Vector2 _initialPosition;
        private Vector2 _finalPosition;

        private B2Object _owner;

        private B2Chronometer _chronometer = new B2Chronometer();
        private B2PositionModifier _modifier = new B2PositionModifier(EaseType.Linear);

        private bool _comeback = true;
        private WheelState _state;

        public event WheelStoppedHandler OnStop;

        public WheelBehavior(B2Object owner, Vector2 initialPosition, Vector2 finalPosition)
        {
            _initialPosition = initialPosition;
            _finalPosition = finalPosition;

            _owner = owner;
            _modifier.SetOwner(_owner);
        }

        public TimeSpan WaitTime
        {
            get { return _waitTime; }
            set { _waitTime = value; }
        }

        public TimeSpan MovementTime
        {
            get { return _movementTime; }
            set { _movementTime = value; }
        }

        public bool IsStopped
        {
            get { return (_state == WheelState.Stopped); }
        }

        public bool IsToComeback
        {
            get { return _comeback; }
            set { _comeback = value; }
        }

        /// <summary>
        /// Detaches only the handlers tied to the current state, so a restart mid-animation leaves
        /// no stale handler; RotateIn has either handler, by IsToComeback. Before the first Start,
        /// _state defaults to RotateIn; removing a handler that was never added does nothing.
        /// </summary>
        private void DetachStateHandlers()
        {
            switch (_state)
            {
                case WheelState.RotateIn:
                    _modifier.OnFinished -= WaitToRotateOut;
                    _modifier.OnFinished -= FinishWheelBehavior;
                    break;

                case WheelState.RotateOut:
                    _modifier.OnFinished -= FinishWheelBehavior;
                    break;

                case WheelState.Waiting:
                    _chronometer.OnMarkReached -= RotateOut;
                    break;

                case WheelState.Stopped:
                    break;
            }
        }

        public void Start()
        {
            DetachStateHandlers();

            // A restart always jumps back to the initial position, even mid-slide.
            _modifier.Start(_initialPosition, _finalPosition, _movementTime);

            if (_comeback)
                _modifier.OnFinished += WaitToRotateOut;
            else
                _modifier.OnFinished += FinishWheelBehavior;

            _state = WheelState.RotateIn;
        }

        private void WaitToRotateOut(B2Modifier modifier)
        {
            DetachStateHandlers();

            _chronometer.Start(_waitTime);
            _chronometer.OnMarkReached += RotateOut;

            _state = WheelState.Waiting;
        }

        private void RotateOut(B2Chronometer chronometer)
        {
            DetachStateHandlers();

            _modifier.Start(_finalPosition, _initialPosition, _movementTime);
            _modifier.OnFinished += FinishWheelBehavior;

            _state = WheelState.RotateOut;
        }

        private void FinishWheelBehavior(B2Modifier modifier)
        {
            // Self-removal leaves no handler attached in the Stopped state, which is why
            // DetachStateHandlers does nothing for Stopped.
            modifier.OnFinished -= FinishWheelBehavior;

            modifier.Stop();

            // As in Stop(), the state is set before the event, so OnStop handlers see IsStopped as
            // true and one of them may start the wheel again.
            _state = WheelState.Stopped;

            if (OnStop != null)
                OnStop(this);
        }

        /// <summary>
        /// Halts the modifier and the chronometer from any state. OnStop is raised even if the
        /// wheel was already stopped.
        /// </summary>
        public void Stop()
        {
            DetachStateHandlers();
            _modifier.Stop();
            _chronometer.Stop();

            _state = WheelState.Stopped;

            if (OnStop != null)
                OnStop(this);
        }

        public void Close()
        {
            _modifier.SetOwner(null);
        }
    }
}
