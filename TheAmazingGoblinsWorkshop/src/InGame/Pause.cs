/*
 * Toggles a pause state when Escape is released. While paused it shows a translucent black overlay
 * and a pause menu, and it raises OnPause or OnResume. Enable and Disable attach and detach the
 * keyboard listener. The overlay and the menu manager are created in Load and enter and leave the
 * game world with this object. PauseOrResume picks PauseGame or ResumeGame from the current
 * status. Both are internal, and the menu manager is given this object when it is constructed.
 */
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Input;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Pause : B2Object, IB2KeyboardObserver
    {
        protected enum GameStatus { Paused, Running };

        /// <summary>
        /// Starts as Running, so the first Escape release pauses.
        /// </summary>
        private GameStatus _gameStatus = GameStatus.Running;

        private B2Object _background;
        private PauseMenuManager _menuManager;

        public void Enable()
        {
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }

        public void Disable()
        {
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }

        public bool IsPaused
        {
            get { return _gameStatus == GameStatus.Paused; }
        }

        public delegate void GameStatusChangedHandler();
        public event GameStatusChangedHandler OnPause;
        public event GameStatusChangedHandler OnResume;

        public override void Load()
        {
            LoadTexture("Pause/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/pause");
            _background = new B2Object();
            _background.LoadTexture("Common/blackpixel");
            _background.SetPosition(640, 360);
            _background.SetSize(1280, 720);
            // Alpha 205 of 255 darkens the game but leaves it faintly visible behind the menu.
            _background.SetColor(255, 255, 255, 205);
            _background.SetLayer(0.3f);
            // Stays hidden until PauseGame shows it.
            _background.Hide();

            CreatePauseMenuManager();

            base.Load();
        }

        private void CreatePauseMenuManager()
        {
            _menuManager = new PauseMenuManager(this);
            _menuManager.Hide();
            _menuManager.Load();
        }

        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            // Released keys are used, so one press toggles once however long Escape is held.
            List<B2Keys> keys = keyboard.GetReleasedKeys();

            if (keys.Contains(B2Keys.Escape))
                PauseOrResume();
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_background);
            B2Engine.Instance.GameWorld.Add(_menuManager);

            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_background);
            B2Engine.Instance.GameWorld.Remove(_menuManager);

            base.ExecuteAfterRemovalRoutine();
        }

        private void PauseOrResume()
        {
            // Any status other than these two would be ignored; the enum defines only these two.
            switch (_gameStatus)
            {
                case GameStatus.Paused:
                    ResumeGame();
                    break;
                case GameStatus.Running:
                    PauseGame();
                    break;
            }
        }

        internal void ResumeGame()
        {
            _background.Hide();
            _menuManager.Hide();
            // The status is set before OnResume is raised, so handlers already see IsPaused as
            // false.
            _gameStatus = GameStatus.Running;

            if (OnResume != null)
                OnResume();
        }

        internal void PauseGame()
        {
            // While the panel grows, this object stops listening to the keyboard; the menu manager
            // adds it back once the menu shows, and Escape then resumes through ResumeGame.
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);

            _background.Show();
            _menuManager.Show();

            // Likewise, IsPaused is already true when OnPause handlers run.
            _gameStatus = GameStatus.Paused;
            if (OnPause != null)
                OnPause();
        }
    }
}
