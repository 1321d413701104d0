// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using Microsoft.Xna.Framework.Graphics;
using ElsaLio.Core;

namespace ElsaLio.Graphics
{
    /// <summary>
    /// A video clip. Video decoding is not rebuilt: the clip is its placeholder, which only gives
    /// the duration.
    /// </summary>
    public class B2Clip
    {
        internal B2Clip(TimeSpan duration)
        {
            Duration = duration;
        }

        public TimeSpan Duration { get; private set; }
    }

    /// <summary>
    /// Plays a clip for its duration on the engine's game time.
    /// </summary>
    public class B2VideoPlayer : IB2Updateable
    {
        private B2Clip _clip;
        private TimeSpan _elapsed;
        private bool _playing;

        internal bool IsPlaying
        {
            get { return _playing; }
        }

        internal void Play(B2Clip clip)
        {
            _clip = clip;
            _elapsed = TimeSpan.Zero;
            _playing = true;
            B2Engine.Instance.RegisterUpdate(this);
        }

        public void Stop()
        {
            _playing = false;
            B2Engine.Instance.UnregisterUpdate(this);
        }

        bool IB2Updateable.IsEnabled()
        {
            return _playing;
        }

        void IB2Updateable.Update()
        {
            _elapsed += B2Engine.Instance.GameTime.ElapsedGameTime;
            if (_elapsed >= _clip.Duration)
                Stop();
        }
    }

    /// <summary>
    /// Plays its clip from the moment it enters the world; while playing it draws a blank frame
    /// (the placeholder outline) in its rectangle.
    /// </summary>
    public class B2Video : B2Object
    {
        private B2VideoPlayer _player = new B2VideoPlayer();

        public B2Clip Video { get; private set; }

        public B2VideoPlayer VideoPlayer
        {
            get { return _player; }
        }

        public void LoadVideo(string path)
        {
            Video = B2Engine.Instance.Content.Load<B2Clip>(path);
            Texture = B2Engine.Instance.Content.Placeholder;
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            _player.Play(Video);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            _player.Stop();
            base.ExecuteAfterRemovalRoutine();
        }

        internal override void Draw(SpriteBatch batch)
        {
            if (_player.IsPlaying)
                base.Draw(batch);
        }
    }
}
