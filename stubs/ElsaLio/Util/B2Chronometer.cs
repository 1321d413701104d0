// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using ElsaLio.Core;

namespace ElsaLio.Util
{
    public delegate void MarkReachedHandler(B2Chronometer chronometer);

    /// <summary>
    /// Counts the engine's game time while running and raises OnMarkReached when the count reaches
    /// the mark; then it stops, or with IsLoop counts again from zero.
    /// </summary>
    public class B2Chronometer : IB2Updateable
    {
        private TimeSpan _mark;
        private TimeSpan _elapsed;
        private bool _started;
        private bool _running;

        public event MarkReachedHandler OnMarkReached;

        public bool IsLoop { get; set; }

        public void Start(TimeSpan mark)
        {
            _mark = mark;
            _elapsed = TimeSpan.Zero;
            _started = true;
            Run();
        }

        public void SetMark(TimeSpan mark)
        {
            _mark = mark;
        }

        public void Stop()
        {
            _started = false;
            _elapsed = TimeSpan.Zero;
            Halt();
        }

        public void Pause()
        {
            Halt();
        }

        /// <summary>
        /// Goes on counting after Pause; a stopped chronometer stays stopped.
        /// </summary>
        public void Resume()
        {
            if (_started)
                Run();
        }

        public void Reset()
        {
            _elapsed = TimeSpan.Zero;
        }

        bool IB2Updateable.IsEnabled()
        {
            return _running;
        }

        void IB2Updateable.Update()
        {
            _elapsed += B2Engine.Instance.GameTime.ElapsedGameTime;
            if (_elapsed < _mark)
                return;

            if (IsLoop)
                _elapsed = TimeSpan.Zero;
            else
                Stop();

            if (OnMarkReached != null)
                OnMarkReached(this);
        }

        private void Run()
        {
            _running = true;
            B2Engine.Instance.RegisterUpdate(this);
        }

        private void Halt()
        {
            _running = false;
            B2Engine.Instance.UnregisterUpdate(this);
        }
    }
}
