/*
 * Plays Quickplay from the main menu on the keyboard, then checks the board, the falling piece,
 * the factory and the scoreboard through reflection. The board is 10 columns by 20 rows of
 * 30-pixel slots. Spawn swaps the random falling piece for a chosen shape through the factory.
 * Fill plants locked parts into grid cells, so walls, full rows and blocked spawns can be set up
 * before a piece arrives. Cells maps a piece's drawn parts back to grid cells, so positions can be
 * asserted as cells rather than pixels.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ElsaLio.Core;
using ElsaLio.Graphics;
using TAGWData.Components;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.InGame;
using TheAmazingGoblinsWorkshop.Title;
using Xunit;

namespace TheAmazingGoblinsWorkshop.Tests
{
    /// <summary>
    /// Quickplay, pause and results played with the keyboard from the main menu, and the rules
    /// they rest on: the board, the falling piece, the factory and the
    /// scoreboard. Pieces are random, so where a shape matters the test sets it on the board itself.
    /// </summary>
    [Collection("Game")]
    public class QuickplayTests
    {
        private readonly GameFixture _game;

        public QuickplayTests(GameFixture game)
        {
            _game = game;
        }

        // ---- helpers ----

        private static object Field(object owner, string name) { return GameFixture.Field(owner, name); }

        private Quickplay Mode { get { return (Quickplay)Field(_game.CurrentScreen, "_gameMode"); } }
        private Board Board { get { return (Board)Field(Mode, "_board"); } }
        private TetraminoeFactory Factory { get { return (TetraminoeFactory)Field(Mode, "_factory"); } }
        private Scoreboard Scoreboard { get { return (Scoreboard)Field(Mode, "_scoreboard"); } }
        private Tetraminoe Falling { get { return (Tetraminoe)Field(Board, "_tetraminoe"); } }
        private Component[,] Grid { get { return (Component[,])Field(Board, "_grid"); } }
        private List<ComponentData> Enabled { get { return (List<ComponentData>)Field(Factory, "_enabledComponents"); } }

        /// <summary>
        /// From the title, with a named profile saved: Enter, then Enter on Quickplay.
        /// </summary>
        private void StartQuickplay()
        {
            _game.StartAtMainMenu(GameFixture.Save(true));
            _game.Press(Keys.Enter);
            // Enter on the main menu starts Quickplay; the wait ends only once the in-game screen,
            // its pause observer and a falling piece all exist.
            _game.RunUntil(() => _game.CurrentScreen is InGameScreen && _game.Observers.OfType<Pause>().Any() && Falling != null);
        }

        /// <summary>
        /// The cells a piece's parts are drawn in.
        /// </summary>
        private List<Vector2> Cells(Tetraminoe piece)
        {
            // Subtracts the drawn position of slot (0,0) and divides by the 30-pixel slot size;
            // for example a part drawn 60 right and 90 below slot (0,0) gives cell (2,3). Rounding
            // removes float drift while a piece is between rows.
            return ((Component[])Field(piece, "_components"))
                .Select(c => (c.GetPosition() - Board.GetSlotPosition(Vector2.Zero)) / 30)
                .Select(v => new Vector2((float)System.Math.Round(v.X), (float)System.Math.Round(v.Y))).ToList();
        }

        private static TetraminoeDirection Direction(Tetraminoe piece)
        {
            return (TetraminoeDirection)Field(piece, "_direction");
        }

        /// <summary>
        /// Locks parts of the factory's components into the given cells, as earlier pieces would.
        /// </summary>
        private void Fill(IEnumerable<Vector2> cells)
        {
            // Component's non-public static factory is used here, so planted parts are real
            // components of the enabled kinds.
            MethodInfo create = typeof(Component).GetMethod("CreateComponent", BindingFlags.NonPublic | BindingFlags.Static);
            foreach (Vector2 cell in cells)
            {
                // Column modulo 5 picks among the factory's enabled components, so a row gets
                // mixed kinds, and columns 0 and 5 get the same kind.
                Component part = (Component)create.Invoke(null, new object[] { Enabled[(int)cell.X % 5] });
                part.SetSize(30, 30);
                // Top-left origin at the slot position, at 30 by 30, matches how the board places
                // locked parts, so they line up with real ones.
                part.SetDrawingOrigin(DrawingOrigin.TopLeft);
                part.SetPosition(Board.GetSlotPosition(cell));
                B2Engine.Instance.GameWorld.Add(part);
                // The board's grid is what movement, landing and row checks read; without this
                // entry the part would only be drawn.
                Grid[(int)cell.X, (int)cell.Y] = part;
            }
        }

        private static IEnumerable<Vector2> Row(int row, params int[] except)
        {
            // All ten columns of a row except the given ones; for example Row(19, 5) leaves a
            // one-cell gap in column 5.
            return Enumerable.Range(0, 10).Where(x => !except.Contains(x)).Select(x => new Vector2(x, row));
        }

        /// <summary>
        /// Sets a fresh piece of the given shape falling from the top in place of the current one,
        /// through the factory as the board takes its pieces.
        /// </summary>
        private Tetraminoe Spawn(TetraminoeType type)
        {
            Tetraminoe current = Falling;
            Tetraminoe next = (Tetraminoe)Field(Factory, "_tetraminoe");
            // The current piece is paused and its parts and the next piece's parts are taken out
            // of the world, so no stray parts stay drawn.
            current.Pause();
            foreach (Component part in ((Component[])Field(current, "_components")).Concat((Component[])Field(next, "_components")))
                B2Engine.Instance.GameWorld.Remove(part);

            Tetraminoe piece = Tetraminoe.CreateTetraminoe(type, Enabled);
            // The new piece goes into the factory's next-piece slot; Board.Start then takes it
            // from there as the falling piece, just as it takes every other piece.
            typeof(TetraminoeFactory).GetField("_tetraminoe", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Factory, piece);
            Board.Start();
            return piece;
        }

        /// <summary>
        /// Down until the piece locks.
        /// </summary>
        private void Drop(Tetraminoe piece)
        {
            // The piece has locked once the board's falling piece is another one.
            _game.HoldUntil(Keys.Down, () => Falling != piece);
        }

        private void Choose(int option)
        {
            // Each option is counted from the top of the pause menu: 0 resume, 1 restart, 2
            // options, 3 help, 4 quit.
            _game.FocusOn<PauseMainMenu>();
            for (int i = 0; i < option; i++)
                _game.Press(Keys.Down);
            _game.Press(Keys.Enter);
        }

        // ---- Quickplay ----

        [Fact]
        public void QuickplayPieceFallsMovesTurnsAndDropsFast()
        {
            StartQuickplay();
            Tetraminoe piece = Falling;
            Tetraminoe next = (Tetraminoe)Field(Factory, "_tetraminoe");
            // Every part of the piece is one of the five enabled components.
            Assert.All((Component[])Field(piece, "_components"), part => Assert.Contains(part.ID, Enabled.Select(c => c.id)));

            // Waiting until row 3 leaves the piece room to move sideways.
            _game.RunUntil(() => piece.Coordinate.Y >= 3, 5);
            float column = piece.Coordinate.X;
            _game.Hold(Keys.Left, 0.3);
            // Holding Left for 0.3 s repeats the move three times; one press of Right moves one
            // column.
            Assert.Equal(column - 3, piece.Coordinate.X);
            _game.Press(Keys.Right);
            Assert.Equal(column - 2, piece.Coordinate.X);

            _game.Press(Keys.S);
            // S turns the piece to Right and A turns it back to Up; the short run between the
            // presses lets each turn be taken as its own press.
            Assert.Equal(TetraminoeDirection.Right, Direction(piece));
            _game.Run(0.1);
            _game.Press(Keys.A);
            Assert.Equal(TetraminoeDirection.Up, Direction(piece));

            int frames = 0;
            _game.HoldUntil(Keys.Down, () => { frames++; return Falling != piece; }, 2);
            // Holding Down locks the piece in under 60 frames, on the bottom row 19, with every
            // part entered in the grid; the factory's next piece then falls.
            Assert.True(frames < 60, "Down drops the piece in under a second");
            Assert.Contains(19f, Cells(piece).Select(c => c.Y));
            Assert.All(Cells(piece), c => Assert.NotNull(Grid[(int)c.X, (int)c.Y]));
            Assert.Same(next, Falling);
        }

        // ---- the rules Quickplay rests on ----

        [Fact]
        public void FactoryPicksFiveDistinctComponents()
        {
            StartQuickplay();
            MethodInfo createFactory = typeof(Quickplay).GetMethod("CreateFactory", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 25; i++)
            {
                Quickplay quickplay = new Quickplay();
                createFactory.Invoke(quickplay, null);
                List<ComponentData> picked = (List<ComponentData>)Field(Field(quickplay, "_factory"), "_enabledComponents");
                // Each new factory must hold five different component ids, over 25 separate
                // builds.
                Assert.Equal(5, picked.Select(c => c.id).Distinct().Count());
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void PieceStopsAtWallsAndPartsAndLocksOneStepAfterLanding()
        {
            StartQuickplay();
            Tetraminoe straight = Spawn(TetraminoeType.Straight);
            _game.Hold(Keys.Left, 0.7);
            // A vertical straight has all its parts in one column; holding Left for 0.7 s brings
            // it to column 0.
            Assert.All(Cells(straight), c => Assert.Equal(0, c.X));
            _game.Press(Keys.Left);
            _game.Press(Keys.S);
            // At the wall, Left does not move it and S does not turn it, because a horizontal
            // straight would leave the board.
            Assert.All(Cells(straight), c => Assert.Equal(0, c.X));
            Assert.Equal(TetraminoeDirection.Up, Direction(straight));

            _game.Press(Keys.Right);
            _game.Run(0.1);
            _game.Press(Keys.Right);
            Assert.All(Cells(straight), c => Assert.Equal(2, c.X));
            // A full-height column of parts at column 3 blocks the straight on its right.
            Fill(Enumerable.Range(0, 20).Select(y => new Vector2(3, y)));
            _game.Press(Keys.Right);
            _game.Press(Keys.S);
            _game.Run(0.1);
            _game.Press(Keys.A);
            // Right is blocked, and both turns are refused, because lying flat would overlap
            // column 3 or the wall.
            Assert.All(Cells(straight), c => Assert.Equal(2, c.X));
            Assert.Equal(TetraminoeDirection.Up, Direction(straight));

            // The first touch of the ground arms a grace step; the piece locks on the next one.
            object fall = Field(straight, "_tetrisDownBehavior");
            _game.RunUntil(() => (bool)Field(fall, "_touchedTheGround"));
            // At first touch nothing is locked yet and the same piece still falls; the lock comes
            // on the next fall step, within 0.7 s.
            Assert.Null(Grid[2, 19]);
            Assert.Same(straight, Falling);
            _game.Run(0.7);
            Assert.NotNull(Grid[2, 19]);
            Assert.NotSame(straight, Falling);
        }

        /// <summary>
        /// Full rows unzip, one unzip each, so rows from one piece make a combo, and the
        /// parts above fall into them. The scoreboard counts parts x combo*100 a move and adds the
        /// moves up, keeping the best combo, move score and parts.
        /// </summary>
        [Fact]
        public void RowsUnzipIntoScoreWithCombosAndPartsAboveFall()
        {
            StartQuickplay();
            List<int> unzips = new List<int>();
            // Records the part count of each row unzip in order.
            Board.OnUnzip += unzips.Add;
            Tetraminoe straight = Spawn(TetraminoeType.Straight);
            // Rows 18 and 19 are full except column 5, where the straight falls; the part at
            // (0,17) is there to show parts above fall into cleared rows.
            Fill(Row(19, 5).Concat(Row(18, 5)).Concat(new[] { new Vector2(0, 17) }));
            Component above = Grid[0, 17];

            Drop(straight);
            // The straight fills both gaps, so two rows of 10 unzip in one move. That is 20 parts
            // at combo 2, counted as 2 x 100 = 200 each, and 20 x 200 = 4000.
            Assert.Equal(new[] { 10, 10 }, unzips);
            Assert.Equal("20 x 200", ((B2Label)Field(Field(Scoreboard, "_gainedScore"), "_label")).Text);
            Assert.Equal("2", ((B2Label)Field(Field(Scoreboard, "_comboValue"), "_label")).Text);
            Assert.True(((B2Behavior)Field(Field(Scoreboard, "_comboPlate"), "_animationBehavior")).IsEnabled());
            _game.RunUntil(() => Scoreboard.GetScore() > 0, 5);
            Assert.Equal(4000, Scoreboard.GetScore());
            // Two cleared rows drop the part from (0,17) to (0,19), both in the grid and on
            // screen.
            Assert.Same(above, Grid[0, 19]);
            Assert.Equal(Board.GetSlotPosition(new Vector2(0, 19)), above.GetPosition());
            // The straight's two parts above the cleared rows fall into column 5 of rows 18 and
            // 19.
            Assert.NotNull(Grid[5, 18]);
            Assert.NotNull(Grid[5, 19]);

            // A square lands on the straight's rest (rows 16 and 17) and fills row 17 alone.
            Tetraminoe square = Spawn(TetraminoeType.Square);
            Fill(Row(17, 5, 6));
            Drop(square);
            _game.RunUntil(() => Scoreboard.GetScore() > 4000, 5);
            Assert.Equal(new[] { 10, 10, 10 }, unzips);
            // One row of 10 at combo 1 adds 10 x 100 = 1000, making 5000; the best combo, the best
            // move score and the most parts stay at those of the first move.
            Assert.Equal(5000, Scoreboard.GetScore());
            Assert.Equal(2, Scoreboard.GetBestCombo());
            Assert.Equal(4000, Scoreboard.GetHighestScoreObtained());
            Assert.Equal(20, Scoreboard.GetHighestUnzippedComponents());

            // A combo while the plate closes plays it open again, and it ends closed.
            B2AnimationBehavior plate = (B2AnimationBehavior)Field(Field(Scoreboard, "_comboPlate"), "_animationBehavior");
            // Two moves in a row count as a combo, which opens the combo plate.
            Scoreboard.AddScore(10);
            Scoreboard.AddScore(10);
            _game.RunUntil(() => plate.Player.GetAnimation().inverted, 5);
            Scoreboard.AddScore(10);
            _game.RunUntil(() => !plate.IsEnabled(), 5);
            Assert.False(plate.Player.GetAnimation().inverted);
        }

        // ---- pause ----

        [Fact]
        public void PauseStopsPlayAndOffersResumeRestartOptionsHelpAndQuit()
        {
            StartQuickplay();
            Tetraminoe piece = Falling;
            _game.Press(Keys.Escape);
            _game.FocusOn<PauseMainMenu>();
            float row = piece.Coordinate.Y;
            _game.Run(2);
            // While paused, the piece stays on its row for two seconds.
            Assert.Equal(row, piece.Coordinate.Y);

            Choose(1);
            _game.FocusOn<PauseConfirmRestart>();
            _game.Press(Keys.Escape);

            Choose(2);
            _game.FocusOn<PauseOptionMenu>();
            _game.Press(Keys.Right);
            _game.Press(Keys.Down);
            _game.Press(Keys.Left);
            // Right raises the background volume and, after Down, Left lowers the effects volume,
            // each by 0.2 from 1.0.
            Assert.Equal(1.2f, GlobalConfig.Instance.LoggedProfile.soundData.backgroundVolume, 4);
            Assert.Equal(0.8f, GlobalConfig.Instance.LoggedProfile.soundData.fxVolume, 4);
            _game.Press(Keys.Down);
            // The third row closes the options page.
            _game.Press(Keys.Enter);

            Choose(3);
            _game.FocusOn<PauseHelpMenu>();
            _game.Press(Keys.Enter);

            Choose(4);
            _game.FocusOn<PauseConfirmExit>();
            _game.Press(Keys.Escape);
            Choose(0);
            // Resume sets the piece falling again.
            _game.RunUntil(() => piece.Coordinate.Y > row, 2);
            _game.Press(Keys.Escape);
            _game.FocusOn<PauseMainMenu>();
            _game.Press(Keys.Escape);
            // Escape on the pause menu resumes play as well.
            Assert.False(((Pause)Field(Mode, "_pause")).IsPaused);

            B2Screen oldScreen = _game.CurrentScreen;
            _game.Press(Keys.Escape);
            Choose(1);
            _game.FocusOn<PauseConfirmRestart>();
            _game.Press(Keys.Enter);
            // Confirming a restart builds a new in-game screen, which is why the wait compares it
            // with the old one.
            _game.RunUntil(() => _game.CurrentScreen is InGameScreen && _game.CurrentScreen != oldScreen && _game.Observers.OfType<Pause>().Any());

            _game.Press(Keys.Escape);
            Choose(4);
            _game.FocusOn<PauseConfirmExit>();
            _game.Press(Keys.Enter);
            // Confirming quit returns to the title screen's main menu.
            _game.RunUntil(() => _game.CurrentScreen is TitleScreen && _game.Observers.OfType<MainMenuScene>().Any());
        }

        // ---- results ----

        /// <summary>
        /// A square that cannot leave the top row locks there and the game ends.
        /// </summary>
        private void TopOut()
        {
            Spawn(TetraminoeType.Square);
            // Parts at row 2 under the square's columns 5 and 6 stop it in rows 0 and 1, which
            // ends the game.
            Fill(new[] { new Vector2(5, 2), new Vector2(6, 2) });
            _game.RunUntil(() => _game.Observers.OfType<ResultMenu>().Any(), 10);
        }

        [Fact]
        public void TopRowLockShowsResultsThatSaveAndPlayAgainOrGoBack()
        {
            StartQuickplay();
            Scoreboard.AddScore(10);
            Scoreboard.AddScore(10);
            // The first two moves form one combo of 20 parts x 200 = 4000; the third move is 10 x
            // 100 = 1000, so the total is 5000, the best combo 2, the most parts 20 and the best
            // move 4000.
            Scoreboard.FinishCounter();
            Scoreboard.AddScore(10);
            Scoreboard.FinishCounter();
            TopOut();
            // The pause observer goes away once the game ends.
            Assert.False(_game.Observers.OfType<Pause>().Any());
            Result result = (Result)Field(Mode, "_quickResult");
            Assert.Equal(new[] { "5000", "x2", "20", "4000" },
                new[] { "_finalScoreValue", "_bestComboValue", "_unzippedComponentsValue", "_scoreObtainedValue" }.Select(n => ((B2Label)Field(result, n)).Text));

            Assert.Equal(Vector2.Zero, result.GetPointCoordinates(DrawingOrigin.TopLeft));

            // Enter right after Escape, while its save runs, starts no second save.
            B2Screen oldScreen = _game.CurrentScreen;
            File.Delete(_game.SaveFile);
            // Escape and Enter are pressed together while the save runs; exactly one save is
            // started, and Escape then starts a new game.
            Assert.Equal(1, _game.WhileSaving(() => _game.Press(Keys.Escape, Keys.Enter)));
            _game.RunUntil(() => File.Exists(_game.SaveFile) && _game.CurrentScreen is InGameScreen && _game.CurrentScreen != oldScreen && _game.Observers.OfType<Pause>().Any());

            // A next piece with no room ends the game at once.
            Fill(Row(0).Concat(Row(1)));
            Spawn(TetraminoeType.Square);
            // With rows 0 and 1 full, the new piece has no room, so the board starts closing at
            // once.
            Assert.True((bool)Field(Board, "_closing"));
            _game.RunUntil(() => _game.Observers.OfType<ResultMenu>().Any(), 4);
            File.Delete(_game.SaveFile);
            _game.Press(Keys.Enter);
            // Enter on the results saves and goes back to the title's main menu.
            _game.RunUntil(() => File.Exists(_game.SaveFile) && _game.CurrentScreen is TitleScreen && _game.Observers.OfType<MainMenuScene>().Any());
        }
    }
}
