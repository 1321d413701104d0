// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using Microsoft.Xna.Framework;
using ElsaLio.Core;

namespace ElsaLio.Modifier
{
    public enum EaseType
    {
        Linear,
        BackIn,
        BackOut,
        BackInOut,
        BounceIn,
        BounceOut,
        CubicEaseIn,
        CubicEaseOut,
        CubicEaseInOut,
        easeOutElastic,
        ExponentialOut,
        QuadraticEaseInOut,
        QuartOut,
        TripleLinear
    }

    public delegate void ModifierFinishedHandler(B2Modifier modifier);

    /// <summary>
    /// Eases a value of its owner from one value to another over a time on the engine's game time,
    /// registered as an updateable while running. With SetLoop it starts over at the end (with
    /// back, it goes back and forth); otherwise it stops and raises OnFinished. Without an owner it
    /// runs but changes nothing.
    /// </summary>
    public abstract class B2Modifier : IB2Updateable
    {
        internal B2Object _owner;
        private EaseType _ease;
        private TimeSpan _duration;
        private TimeSpan _elapsed;
        private bool _enabled;
        private bool _loop;
        private bool _back;
        private bool _forward;

        public event ModifierFinishedHandler OnFinished;

        protected B2Modifier(EaseType ease)
        {
            _ease = ease;
        }

        public B2Object Owner
        {
            get { return _owner; }
        }

        public void SetOwner(B2Object owner)
        {
            _owner = owner;
        }

        public void SetLoop(bool loop, bool back)
        {
            _loop = loop;
            _back = back;
        }

        public void Stop()
        {
            _enabled = false;
            B2Engine.Instance.UnregisterUpdate(this);
        }

        public bool IsEnabled()
        {
            return _enabled;
        }

        public void Update()
        {
            _elapsed += B2Engine.Instance.GameTime.ElapsedGameTime;
            float t = 1f;
            if (_duration > TimeSpan.Zero)
                t = Math.Min(1f, (float)(_elapsed.TotalSeconds / _duration.TotalSeconds));

            float amount = Ease(_ease, t);
            if (_owner != null)
                Apply(_forward ? amount : 1f - amount);

            if (t < 1f)
                return;

            if (_loop)
            {
                _elapsed = TimeSpan.Zero;
                if (_back)
                    _forward = !_forward;
                return;
            }

            Stop();
            if (OnFinished != null)
                OnFinished(this);
        }

        /// <summary>
        /// Called by each Start once its values are set: the owner takes the start value at once.
        /// </summary>
        internal void Begin(TimeSpan duration)
        {
            _duration = duration;
            _elapsed = TimeSpan.Zero;
            _forward = true;
            _enabled = true;
            if (_owner != null)
                Apply(0f);
            B2Engine.Instance.RegisterUpdate(this);
        }

        /// <summary>
        /// Sets the owner's value at the given point between the start (0) and end (1) values.
        /// </summary>
        internal abstract void Apply(float amount);

        internal static float Ease(EaseType ease, float t)
        {
            const double back = 1.70158;
            const double backInOut = back * 1.525;

            switch (ease)
            {
                case EaseType.BackIn:
                    return (float)(t * t * ((back + 1) * t - back));
                case EaseType.BackOut:
                    return (float)(1 + (back + 1) * Math.Pow(t - 1, 3) + back * Math.Pow(t - 1, 2));
                case EaseType.BackInOut:
                    if (t < 0.5f)
                        return (float)(Math.Pow(2 * t, 2) * ((backInOut + 1) * 2 * t - backInOut) / 2);
                    return (float)((Math.Pow(2 * t - 2, 2) * ((backInOut + 1) * (2 * t - 2) + backInOut) + 2) / 2);
                case EaseType.BounceIn:
                    return 1f - BounceOut(1f - t);
                case EaseType.BounceOut:
                    return BounceOut(t);
                case EaseType.CubicEaseIn:
                    return t * t * t;
                case EaseType.CubicEaseOut:
                    return (float)(1 - Math.Pow(1 - t, 3));
                case EaseType.CubicEaseInOut:
                    return t < 0.5f ? 4 * t * t * t : (float)(1 - Math.Pow(-2 * t + 2, 3) / 2);
                case EaseType.easeOutElastic:
                    if (t <= 0f || t >= 1f)
                        return t;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case EaseType.ExponentialOut:
                    return t >= 1f ? 1f : (float)(1 - Math.Pow(2, -10 * t));
                case EaseType.QuadraticEaseInOut:
                    return t < 0.5f ? 2 * t * t : (float)(1 - Math.Pow(-2 * t + 2, 2) / 2);
                case EaseType.QuartOut:
                    return (float)(1 - Math.Pow(1 - t, 4));
                case EaseType.TripleLinear:
                    // Three linear runs from start to end within the time.
                    return t >= 1f ? 1f : (3 * t) % 1f;
                default:
                    return t;
            }
        }

        private static float BounceOut(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;

            if (t < 1 / d)
                return n * t * t;
            if (t < 2 / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }

    public class B2PositionModifier : B2Modifier
    {
        private Vector2 _from;
        private Vector2 _to;

        public B2PositionModifier(EaseType ease) : base(ease) { }

        public void Start(Vector2 from, Vector2 to, TimeSpan duration)
        {
            _from = from;
            _to = to;
            Begin(duration);
        }

        public void Start(Vector2 to, TimeSpan duration)
        {
            Start(_owner.GetPosition(), to, duration);
        }

        internal override void Apply(float amount)
        {
            _owner.SetPosition(Vector2.Lerp(_from, _to, amount));
        }
    }

    public class B2ScaleModifier : B2Modifier
    {
        private float _from;
        private float _to;

        public B2ScaleModifier(EaseType ease) : base(ease) { }

        public void Start(float from, float to, TimeSpan duration)
        {
            _from = from;
            _to = to;
            Begin(duration);
        }

        public void Start(float to, TimeSpan duration)
        {
            Start(_owner._scale, to, duration);
        }

        internal override void Apply(float amount)
        {
            _owner.SetScale(MathHelper.Lerp(_from, _to, amount));
        }
    }

    public class B2RotationModifier : B2Modifier
    {
        private float _from;
        private float _to;

        public B2RotationModifier(EaseType ease) : base(ease) { }

        public void Start(float from, float to, TimeSpan duration)
        {
            _from = from;
            _to = to;
            Begin(duration);
        }

        internal override void Apply(float amount)
        {
            _owner.SetRotation(MathHelper.Lerp(_from, _to, amount));
        }
    }

    public class B2ColorModifier : B2Modifier
    {
        private Color _from;
        private Color _to;

        public B2ColorModifier(EaseType ease) : base(ease) { }

        public void Start(Color from, Color to, TimeSpan duration)
        {
            _from = from;
            _to = to;
            Begin(duration);
        }

        internal override void Apply(float amount)
        {
            _owner.SetColor(Color.Lerp(_from, _to, amount));
        }
    }

    public class B2SizeModifier : B2Modifier
    {
        private Vector2 _from;
        private Vector2 _to;

        public B2SizeModifier(EaseType ease) : base(ease) { }

        public void Start(Vector2 to, TimeSpan duration)
        {
            _from = _owner.GetSize();
            _to = to;
            Begin(duration);
        }

        internal override void Apply(float amount)
        {
            _owner.SetSize(Vector2.Lerp(_from, _to, amount));
        }
    }
}
