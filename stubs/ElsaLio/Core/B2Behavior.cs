// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using Microsoft.Xna.Framework;

namespace ElsaLio.Core
{
    public delegate void AnimationFinishedHandler(B2AnimationPlayer player);

    public delegate void BoundsReachedHandler(B2GravityBehavior gravity);

    /// <summary>
    /// Something that acts on its owner each frame while enabled and registered with
    /// B2Engine.RegisterUpdate (the game registers behaviours itself).
    /// </summary>
    public abstract class B2Behavior : IB2Updateable
    {
        internal B2Object _owner;
        private bool _enabled = true;

        public string Name { get; set; }

        public void SetOwner(B2Object owner)
        {
            _owner = owner;
        }

        public void Enable()
        {
            _enabled = true;
        }

        public void Disable()
        {
            _enabled = false;
        }

        public bool IsEnabled()
        {
            return _enabled;
        }

        public abstract void Update();
    }

    /// <summary>
    /// An animation read from its placeholder: the frame art is missing, so only the frame count
    /// and rate drive the timing.
    /// </summary>
    public class B2Animation
    {
        public bool loop;
        public bool inverted;

        internal readonly int FrameCount;
        internal readonly double FramesPerSecond;

        internal B2Animation(int frameCount, double framesPerSecond)
        {
            FrameCount = frameCount;
            FramesPerSecond = framesPerSecond;
        }
    }

    /// <summary>
    /// Steps through the frames at the animation's rate, backwards when inverted. At the end of a
    /// pass it raises OnAnimationFinished, then starts over if looping, or else stops unless the
    /// handler turned it around.
    /// </summary>
    public class B2AnimationPlayer
    {
        private B2Animation _animation;
        private int _index;
        private double _time;
        private bool _finished;

        public event AnimationFinishedHandler OnAnimationFinished;

        public void PlayAnimation(string path)
        {
            // Each player gets its own copy, so its loop and inverted flags are its own.
            B2Animation data = B2Engine.Instance.Content.Load<B2Animation>(path);
            _animation = new B2Animation(data.FrameCount, data.FramesPerSecond);
            Play();
        }

        public void Play()
        {
            SetCurrentIndex(_animation.inverted ? _animation.FrameCount - 1 : 0);
        }

        public void SetCurrentIndex(int index)
        {
            _index = index;
            _time = 0;
            _finished = false;
        }

        public B2Animation GetAnimation()
        {
            return _animation;
        }

        internal void Advance(double seconds)
        {
            if (_animation == null)
                return;

            double frameTime = 1.0 / _animation.FramesPerSecond;
            _time += seconds;
            while (!_finished && _time >= frameTime)
            {
                _time -= frameTime;
                Step();
            }
        }

        private void Step()
        {
            int next = _index + (_animation.inverted ? -1 : 1);
            if (next >= 0 && next < _animation.FrameCount)
            {
                _index = next;
                return;
            }

            if (OnAnimationFinished != null)
                OnAnimationFinished(this);

            if (_animation.loop)
            {
                _index = _animation.inverted ? _animation.FrameCount - 1 : 0;
            }
            else
            {
                next = _index + (_animation.inverted ? -1 : 1);
                _finished = next < 0 || next >= _animation.FrameCount;
            }
        }
    }

    public class B2AnimationBehavior : B2Behavior
    {
        private B2AnimationPlayer _player = new B2AnimationPlayer();

        public B2AnimationPlayer Player
        {
            get { return _player; }
        }

        public override void Update()
        {
            _player.Advance(B2Engine.Instance.GameTime.ElapsedGameTime.TotalSeconds);
        }
    }

    /// <summary>
    /// Throws its owner: each frame (1/60 s) Gravity is added to the velocity, which starts as
    /// Impulse, and the velocity to the position. OnBoundsReached is raised while the owner's
    /// rectangle touches Bounds or has passed below it.
    /// </summary>
    public class B2GravityBehavior : B2Behavior
    {
        public event BoundsReachedHandler OnBoundsReached;

        public B2GravityBehavior()
        {
            Gravity = new Vector2(0, 0.2f);
        }

        public Rectangle Bounds { get; set; }
        public Vector2 Impulse { get; set; }
        public Vector2 Gravity { get; set; }

        public override void Update()
        {
            if (_owner == null)
                return;

            float frames = (float)B2Engine.Instance.GameTime.ElapsedGameTime.TotalSeconds * 60f;
            Impulse += Gravity * frames;
            _owner.SetPosition(_owner.GetPosition() + Impulse * frames);

            Vector2 topLeft = _owner.GetPointCoordinates(DrawingOrigin.TopLeft);
            Vector2 size = _owner._size * _owner._scale;
            Rectangle area = new Rectangle((int)topLeft.X, (int)topLeft.Y, (int)Math.Ceiling(size.X), (int)Math.Ceiling(size.Y));
            if ((area.Intersects(Bounds) || area.Top > Bounds.Bottom) && OnBoundsReached != null)
                OnBoundsReached(this);
        }
    }
}
