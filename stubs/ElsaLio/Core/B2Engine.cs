// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElsaLio.Input;
using ElsaLio.Save;

namespace ElsaLio.Core
{
    public interface IB2Updateable
    {
        bool IsEnabled();
        void Update();
    }

    /// <summary>
    /// The engine singleton. Update, Draw and every change to its lists take the one lock Sync, so
    /// threads other than the game's (GlobalConfig's save thread) can change screens and lists.
    /// </summary>
    public class B2Engine
    {
        private static B2Engine _instance = new B2Engine();

        internal readonly object Sync = new object();

        private List<IB2Updateable> _updateables = new List<IB2Updateable>();
        private GraphicsDeviceManager _graphics;
        private SpriteBatch _spriteBatch;

        private B2Engine() { }

        public static B2Engine Instance
        {
            get { return _instance; }
        }

        public Game Game { get; private set; }
        public GameTime GameTime { get; private set; }
        public B2ContentManager Content { get; private set; }
        public B2GameWorld GameWorld { get; private set; }
        public B2InputManager InputManager { get; private set; }
        public B2ScreenLoader ScreenLoader { get; private set; }
        public B2Storage Storage { get; private set; }

        public void Initialize(Game game, GraphicsDeviceManager graphics)
        {
            Game = game;
            GameTime = new GameTime();
            _graphics = graphics;
            _spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            Content = new B2ContentManager(game.Services, game.Content.RootDirectory, graphics.GraphicsDevice);
            // The default camera looks at the middle of the back buffer, so world and screen
            // coordinates match until a screen moves it.
            GameWorld = new B2GameWorld(new B2Camera(new Vector2(graphics.PreferredBackBufferWidth / 2f, graphics.PreferredBackBufferHeight / 2f)));
            InputManager = new B2InputManager();
            ScreenLoader = new B2ScreenLoader();
            Storage = new B2Storage();

            game.Window.TextInput += delegate(object sender, TextInputEventArgs e)
            {
                lock (Sync)
                {
                    KeyGrabber.Raise(e.Character);
                }
            };
        }

        public void Update(GameTime gameTime)
        {
            lock (Sync)
            {
                GameTime = gameTime;

                InputManager.Update();

                // Updateables run from a copy; one unregistered during the round is skipped.
                foreach (IB2Updateable updateable in _updateables.ToArray())
                {
                    if (_updateables.Contains(updateable) && updateable.IsEnabled())
                        updateable.Update();
                }

                ScreenLoader.Update();
            }
        }

        public void Draw()
        {
            lock (Sync)
            {
                GraphicsDevice device = _graphics.GraphicsDevice;
                Viewport viewport = device.Viewport;
                Vector2 camera = GameWorld.GetDefaultCamera().Position;
                Matrix view = Matrix.CreateTranslation(viewport.Width / 2f - camera.X, viewport.Height / 2f - camera.Y, 0);

                device.Clear(Color.Black);

                _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null, null, view);
                foreach (B2Object obj in GameWorld.GetObjectsBackToFront())
                {
                    if (obj._visible)
                        obj.Draw(_spriteBatch);
                }
                _spriteBatch.End();

                // The opening transition fades the new screen in from black.
                float fade = ScreenLoader.GetFade();
                if (fade > 0)
                {
                    _spriteBatch.Begin();
                    _spriteBatch.Draw(Content.Placeholder, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.Black * fade);
                    _spriteBatch.End();
                }
            }
        }

        public void RegisterUpdate(IB2Updateable updateable)
        {
            lock (Sync)
            {
                if (!_updateables.Contains(updateable))
                    _updateables.Add(updateable);
            }
        }

        public void UnregisterUpdate(IB2Updateable updateable)
        {
            lock (Sync)
            {
                _updateables.Remove(updateable);
            }
        }

        /// <summary>
        /// Called when a screen has closed: whatever it left behind (objects still in the world,
        /// keyboard observers, updateables) goes, and the content cache is emptied, so the next
        /// screen starts on a clean stage and reads its data afresh.
        /// </summary>
        internal void ClearStage()
        {
            GameWorld.RemoveAll();
            InputManager.Clear();
            _updateables.Clear();
            Content.Unload();
        }
    }

    public class B2Camera
    {
        internal Vector2 Position;

        internal B2Camera(Vector2 position)
        {
            Position = position;
        }

        public void SetPosition(Vector2 position)
        {
            Position = position;
        }

        public void SetPosition(float x, float y)
        {
            Position = new Vector2(x, y);
        }
    }

    /// <summary>
    /// The objects drawn each frame, back to front by layer (1 is the back, 0 the front).
    /// </summary>
    public class B2GameWorld
    {
        private List<B2Object> _objects = new List<B2Object>();
        private B2Camera _camera;

        internal B2GameWorld(B2Camera camera)
        {
            _camera = camera;
        }

        public void Add(B2Object obj)
        {
            lock (B2Engine.Instance.Sync)
            {
                if (_objects.Contains(obj))
                    return;
                _objects.Add(obj);
                obj.ExecuteAfterAdditionRoutine();
            }
        }

        public void Remove(B2Object obj)
        {
            lock (B2Engine.Instance.Sync)
            {
                if (!_objects.Remove(obj))
                    return;
                obj.ExecuteAfterRemovalRoutine();
            }
        }

        public B2Camera GetDefaultCamera()
        {
            return _camera;
        }

        /// <summary>
        /// Highest layer first; objects on the same layer keep the order they were added in.
        /// </summary>
        internal List<B2Object> GetObjectsBackToFront()
        {
            return _objects.OrderByDescending(obj => obj.GetLayer()).ToList();
        }

        internal void RemoveAll()
        {
            foreach (B2Object obj in _objects.ToArray())
                Remove(obj);
        }
    }
}
