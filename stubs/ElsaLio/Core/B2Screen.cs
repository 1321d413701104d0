// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using System.Collections.Generic;

namespace ElsaLio.Core
{
    /// <summary>
    /// A screen owns the objects given to AddObject: Load loads them, AddObjectsToGameWorld puts
    /// them in the world, Unload takes them out.
    /// </summary>
    public class B2Screen
    {
        private List<B2Object> _objects = new List<B2Object>();

        internal B2Transition Opening;

        public virtual void Load()
        {
            foreach (B2Object obj in _objects)
                obj.Load();
        }

        public virtual void Unload()
        {
            foreach (B2Object obj in _objects)
                B2Engine.Instance.GameWorld.Remove(obj);
        }

        public virtual void AddObjectsToGameWorld()
        {
            foreach (B2Object obj in _objects)
                B2Engine.Instance.GameWorld.Add(obj);
        }

        /// <summary>
        /// Starts the opening transition, a short fade in from black; the screen loader calls
        /// ExecuteAfterOpeningRoutine when it ends.
        /// </summary>
        public virtual void Open()
        {
            Opening = new B2Transition(TimeSpan.FromSeconds(0.3));
        }

        protected void AddObject(B2Object obj)
        {
            _objects.Add(obj);
        }

        protected internal virtual void ExecuteAfterOpeningRoutine(B2Transition transition) { }

        protected internal virtual void ExecuteAfterClosureRoutine(B2Transition transition) { }
    }

    public class B2LoadingScreen : B2Screen
    {
    }

    public class B2Transition
    {
        private TimeSpan _duration;
        private TimeSpan _elapsed;

        internal B2Transition(TimeSpan duration)
        {
            _duration = duration;
        }

        internal float Progress
        {
            get
            {
                if (_duration <= TimeSpan.Zero)
                    return 1f;
                return Math.Min(1f, (float)(_elapsed.TotalSeconds / _duration.TotalSeconds));
            }
        }

        /// <summary>
        /// Moves the transition on; true once it has ended.
        /// </summary>
        internal bool Advance(TimeSpan elapsed)
        {
            _elapsed += elapsed;
            return _elapsed >= _duration;
        }
    }

    /// <summary>
    /// Changes screens. LoadScreen only records the request (it may come from any thread); the
    /// change happens in the engine's next Update, on the game's thread: the current screen closes,
    /// the stage is cleared, the loading screen (if any) opens and the next screen loads while it
    /// shows, then the next screen is added, opened and faded in.
    /// </summary>
    public class B2ScreenLoader
    {
        private B2Screen _current;
        private B2Screen _requested;
        private B2LoadingScreen _requestedLoading;
        private B2Screen _afterLoading;

        internal B2ScreenLoader() { }

        public void LoadScreen(B2Screen screen, B2LoadingScreen loading = null)
        {
            lock (B2Engine.Instance.Sync)
            {
                _requested = screen;
                _requestedLoading = loading;
            }
        }

        internal void Update()
        {
            if (_requested != null)
            {
                B2Screen next = _requested;
                B2LoadingScreen loading = _requestedLoading;
                _requested = null;
                _requestedLoading = null;
                _afterLoading = null;

                if (_current != null)
                    Close(_current);
                _current = null;
                B2Engine.Instance.ClearStage();

                if (loading != null)
                {
                    _afterLoading = next;
                    next = loading;
                }
                next.Load();
                Show(next);
                return;
            }

            if (_current == null)
                return;

            if (_current.Opening != null)
            {
                if (_current.Opening.Advance(B2Engine.Instance.GameTime.ElapsedGameTime))
                {
                    B2Transition opening = _current.Opening;
                    _current.Opening = null;
                    _current.ExecuteAfterOpeningRoutine(opening);
                }
            }
            else if (_afterLoading != null)
            {
                // The loading screen is open and has been drawn; the next screen loads behind it.
                B2Screen next = _afterLoading;
                _afterLoading = null;
                next.Load();
                Close(_current);
                Show(next);
            }
        }

        internal float GetFade()
        {
            if (_current == null || _current.Opening == null)
                return 0f;
            return 1f - _current.Opening.Progress;
        }

        private void Show(B2Screen screen)
        {
            screen.AddObjectsToGameWorld();
            screen.Open();
            _current = screen;
        }

        private void Close(B2Screen screen)
        {
            screen.ExecuteAfterClosureRoutine(new B2Transition(TimeSpan.Zero));
            screen.Unload();
        }
    }
}
