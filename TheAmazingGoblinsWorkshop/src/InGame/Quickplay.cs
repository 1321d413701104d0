/*
 * Sets up and runs the quick-play game mode. Create builds the machine plate, pause button, piece
 * factory, board, scoreboard and result panel; AddContentGameWorld adds them to the game world,
 * and Unload removes them. While the game runs, the board's unzip and unpin events feed the
 * scoreboard, and the pause button's events pause and resume the board. Finishing disconnects
 * these, lets the board play its closing animation, and then fills a ResultData from the
 * scoreboard for the result panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using TAGWData.Components;
using TheAmazingGoblinsWorkshop.LevelSelect;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Quickplay : IGameMode
    {
        B2Object _machinePlate;
        private Board _board;
        private TetraminoeFactory _factory;
        private Scoreboard _scoreboard;
        private Pause _pause;
        private Result _quickResult;

        public void Start()
        {
            _board.Start();
            _pause.Enable();
            ConnectGameComponents();
        }

        public void Stop()
        {
            _pause.Disable();
            DisconnectGameComponents();
        }

        /// <summary>
        /// Handlers are disconnected first, so no unzip events reach the scoreboard and no pause
        /// events reach the board while it plays its closing animation. Results appear only once closing ends.
        /// </summary>
        public void Finish(bool completed)
        {
            Stop();

            _board.OnClosed += ShowResults;
            _board.StartClose();
        }

        private void ShowResults()
        {
            // Only the four score fields are filled. requestCompleted, the two strings and the
            // medal list keep their defaults of false, empty and empty.
            ResultData resultData = new ResultData();

            resultData.bestCombo = _scoreboard.GetBestCombo();
            resultData.scoreObtained = _scoreboard.GetHighestScoreObtained();
            resultData.unzippedComponents = _scoreboard.GetHighestUnzippedComponents();
            resultData.finalScore = _scoreboard.GetScore();

            _quickResult.Active(resultData);
        }

        private void ConnectGameComponents()
        {
            _board.OnUnzip += _scoreboard.AddScore;
            _board.OnWaitingUnpin += _scoreboard.FinishCounter;

            _pause.OnPause += new Pause.GameStatusChangedHandler(Pause);
            _pause.OnResume += new Pause.GameStatusChangedHandler(Resume);
        }

        private void DisconnectGameComponents()
        {
            _board.OnUnzip -= _scoreboard.AddScore;
            _board.OnWaitingUnpin -= _scoreboard.FinishCounter;

            // The handlers are wrapped in new delegate objects here and at connect time. Removal
            // still works because C# delegates compare equal by target and method.
            _pause.OnPause -= new Pause.GameStatusChangedHandler(Pause);
            _pause.OnResume -= new Pause.GameStatusChangedHandler(Resume);
        }

        public void AddContentGameWorld()
        {
            B2Engine.Instance.GameWorld.Add(_machinePlate);
            B2Engine.Instance.GameWorld.Add(_pause);
            B2Engine.Instance.GameWorld.Add(_factory);
            B2Engine.Instance.GameWorld.Add(_board);
            B2Engine.Instance.GameWorld.Add(_scoreboard);
            B2Engine.Instance.GameWorld.Add(_quickResult);
        }

        /// <summary>
        /// Pause and Resume are what the pause button's events call once connected, and they only
        /// forward to the board.
        /// </summary>
        public void Pause()
        {
            _board.Pause();
        }

        public void Resume()
        {
            _board.Resume();
        }

        public void Create()
        {
            // Order matters here: the factory must exist before CreateBoard, which passes _factory
            // into the Board constructor.
            CreateMachinePlate();
            CreatePause();
            CreateFactory();
            CreateBoard();
            CreateScoreboard();
            CreateResult();
        }

        private void CreateMachinePlate()
        {
            _machinePlate = new B2Object();
            _machinePlate.LoadTexture("MachinePlate/quickplaymachineplate");
            _machinePlate.SetSize(1280, 720);
            _machinePlate.SetPosition(640, 360);
            _machinePlate.SetLayer(0.5f);
        }

        private void CreatePause()
        {
            _pause = new Pause();
            _pause.SetPosition(98, 44);
            _pause.SetSize(135, 65);
            _pause.SetLayer(0.49f);
            _pause.Load();
        }

        private void CreateFactory()
        {
            ExistingComponents comps = B2Engine.Instance.Content.Load<ExistingComponents>("Components/existingcomponents");
            List<ComponentData> readyToUse = new List<ComponentData>();

            // Draws five distinct components at random, seeded from the tick count. A repeat draw
            // cancels the coming i++, so the loop ends only after five distinct entries have been
            // added. For example, draws 2, 7, 2, 4, 9, 1 give 2, 7, 4, 9, 1 after six passes.
            Random rand = new Random(Environment.TickCount);
            int total = comps.components.Count;
            int i = 0;

            while (i < 5)
            {
                int index = rand.Next(0, total);
                ComponentData newComponent = comps.components[index];

                if (!readyToUse.Contains(newComponent))
                    readyToUse.Add(newComponent);
                else
                    i--;

                i++;
            }

            _factory = new TetraminoeFactory(readyToUse);
            _factory.Load();
        }

        private void CreateBoard()
        {
            // Ten columns by twenty rows; the mode itself is also passed to the board.
            Vector2 matrixSize = new Vector2(10, 20);

            _board = new Board(matrixSize, _factory, this);
            _board.SetPosition(640, 380);
            _board.SetLayer(0.99f);
            _board.Load();
        }

        private void CreateScoreboard()
        {
            _scoreboard = new Scoreboard();
            _scoreboard.Load();
            _scoreboard.SetPosition(255, 400);
            _scoreboard.SetLayer(0.96f);
        }

        private void CreateResult()
        {
            _quickResult = new Result();
            _quickResult.Load();
        }

        public void Unload()
        {
            // Removes the same six objects that AddContentGameWorld added.
            B2Engine.Instance.GameWorld.Remove(_factory);
            B2Engine.Instance.GameWorld.Remove(_board);
            B2Engine.Instance.GameWorld.Remove(_scoreboard);
            B2Engine.Instance.GameWorld.Remove(_machinePlate);
            B2Engine.Instance.GameWorld.Remove(_pause);
            B2Engine.Instance.GameWorld.Remove(_quickResult);
        }
    }
}
