/*
 * Drives the campaign through a shared GameFixture, the way a player would: it starts at the main
 * menu from a prepared save, presses keys, and runs frames until a wanted screen or observer shows
 * up. It then reads private state by reflection to check the result. The helper properties all
 * start from the current screen's _gameMode, so they only work while the in-game screen is
 * current. A level is reached in a fixed order: ToLevelSelect, then Play (the briefing), then
 * Begin (the board), then Win (the order panel, then the results plate). Saved progress is read
 * back from the XML save file. The "Game" collection stops xUnit from running these tests in
 * parallel with the others that share the fixture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.UI;
using TAGWData.Components;
using TAGWData.Levels;
using TAGWData.Request;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.InGame;
using TheAmazingGoblinsWorkshop.LevelSelect;
using TheAmazingGoblinsWorkshop.Title;
using Xunit;
using Pages = ElsaLio.UI.B2Scroll<Microsoft.Xna.Framework.Graphics.Texture2D>;

namespace TheAmazingGoblinsWorkshop.Tests
{
    /// <summary>
    /// The level select, the tutorial, campaign levels and their results, played from the title
    /// with a prepared save, and the rules they rest on.
    /// </summary>
    [Collection("Game")]
    public class CampaignTests
    {
        private readonly GameFixture _game;

        public CampaignTests(GameFixture game)
        {
            _game = game;
        }

        #region Helpers

        /// <summary>
        /// The progress in the save file, as "Boss:number:score".
        /// </summary>
        private List<string> SavedProgress()
        {
            // Reads every LevelProgress element in document order and joins boss, number and score
            // with colons. This matches the strings given to GameFixture.Save, so the two can be
            // compared directly. An element that lacks one of the three children throws.
            return XDocument.Load(_game.SaveFile).Descendants("LevelProgress")
                .Select(l => l.Element("boss").Value + ":" + l.Element("number").Value + ":" + l.Element("score").Value).ToList();
        }

        private static object Field(object owner, string name) { return GameFixture.Field(owner, name); }

        private static void Set(object owner, string name, object value)
        {
            // Only finds non-public instance fields declared on the runtime type or found through
            // it; a bad name gives a null FieldInfo and throws here.
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
        }

        private static object Call(object owner, string name)
        {
            // Invokes a parameterless non-public instance method and returns its result boxed, so
            // callers cast it (for example to int for GetLastValidLevel).
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, null);
        }

        private static bool Visible(object obj) { return (bool)Field(obj, "_visible"); }

        /// <summary>
        /// A fresh start (no level played yet) to the level select: main menu Down to Campaign,
        /// Enter.
        /// </summary>
        private void ToLevelSelect(string save)
        {
            _game.StartAtMainMenu(save);
            GlobalConfig.Instance.CurrentLevel = null;
            _game.Press(Keys.Down, Keys.Enter);
            // Waits for either screen, because a save made with false shows the tutorial prompt
            // before the level select, as the first test expects.
            _game.RunUntil(() => _game.Observers.Any(o => o is LevelScreen || o is TutorialWarning));
        }

        private LevelScreen Levels { get { return (LevelScreen)_game.CurrentScreen; } }
        /// <summary>
        /// The cast throws unless the current screen holds a Campaign, so these properties are only
        /// read between Play and the return to the level select.
        /// </summary>
        private Campaign Mode { get { return (Campaign)Field(_game.CurrentScreen, "_gameMode"); } }
        private T Part<T>(string name) { return (T)Field(Mode, name); }
        private Request Orders { get { return Part<Request>("_request"); } }
        private Battery Battery { get { return Part<Battery>("_battery"); } }
        private Result Plate { get { return Part<Result>("_quickResult"); } }
        /// <summary>
        /// Null until Begin starts the board, which the briefing test checks.
        /// </summary>
        private Tetraminoe Falling { get { return (Tetraminoe)Field(Part<Board>("_board"), "_tetraminoe"); } }
        /// <summary>
        /// Lists the request menu's options as their RequestData; mounting an order removes it, so
        /// this count falls with each successful Enter on the panel.
        /// </summary>
        private List<RequestData> Listed { get { return ((B2Menu)Field(Orders, "_requestList")).GetOptions().Select(o => ((Order)o).RequestData).ToList(); } }
        private string Mounted { get { return Orders.GetMountCount(); } }
        private string Face { get { return Field(Part<Boss>("_boss"), "_mainStatus").ToString(); } }

        private Dictionary<ComponentID, ComponentCounter> Counters
        {
            // The repository's per-component counters; tests set them directly, standing for parts
            // the player would have collected.
            get { return (Dictionary<ComponentID, ComponentCounter>)Field(Orders.Repository, "_counters"); }
        }

        private Pages Medals
        {
            // The medal wall's page scroll; its Count is the number of medals the results plate
            // awarded.
            get { return (Pages)Field(Field(Plate, "_medalWall"), "_medalsTextures"); }
        }

        /// <summary>
        /// Enter on the highlighted level, then the briefing listens.
        /// </summary>
        private void Play()
        {
            _game.Press(Keys.Enter);
            // Waits for the Client briefing to take input before the next key is pressed.
            _game.FocusOn<Client>();
        }

        /// <summary>
        /// Enter on the briefing: the board starts.
        /// </summary>
        private void Begin()
        {
            _game.Press(Keys.Enter);
            _game.FocusOn<Campaign>();
        }

        /// <summary>
        /// Space to the order panel, with the repository full, the battery at the given use and the
        /// score given, then Enter on every order: the results plate takes the keys.
        /// </summary>
        private void Win(int score, double batterySeconds = 0)
        {
            _game.Press(Keys.Space);
            _game.FocusOn<Request>();
            // Filling every counter lets each listed order mount, whatever it needs.
            foreach (ComponentCounter counter in Counters.Values)
                counter.SetCounter(99);
            // The results then show this consumption; for example 0 gives "0s (0%)" and 53.9 stays
            // just under 30% of the 180 s battery.
            Set(Battery, "_elapsedTime", TimeSpan.FromSeconds(batterySeconds));
            ((ScoreValue)Field(Part<Scoreboard>("_scoreboard"), "_scoreValue")).Count(score);
            // Listed.Count is read once, when the loop starts; each Enter mounts the highlighted
            // order and removes it, so two orders take two presses, and the last one ends the
            // level.
            for (int i = Listed.Count; i > 0; i--)
                _game.Press(Keys.Enter);
            _game.FocusOn<ResultMenu>();
        }

        #endregion

        [Fact]
        public void LevelSelectPromptsOnceShowsProgressLocksAndPlaysOpenLevels()
        {
            ToLevelSelect(GameFixture.Save(false, "Freelancer:0:1234"));
            _game.FocusOn<TutorialWarning>();
            // The prompt marks the tutorial as played in the save as soon as it appears, before
            // any choice is made.
            Assert.Contains("<tutorialPlayed>true</tutorialPlayed>", File.ReadAllText(_game.SaveFile));
            _game.Press(Keys.Escape);
            _game.FocusOn<LevelScreen>();
            Assert.False(Visible(Field(Levels, "_tutorialWarning")));

            // Escape goes back to the main menu; the next visit has no prompt.
            _game.Press(Keys.Escape);
            _game.FocusOn<MainMenuScene>();
            _game.Press(Keys.Down, Keys.Enter);
            _game.RunUntil(() => _game.Observers.Any(o => o is LevelScreen || o is TutorialWarning));
            // The second visit has no prompt because the save now says the tutorial was played.
            Assert.Empty(_game.Observers.OfType<TutorialWarning>());

            // With only Freelancer's level 0 done, only row 0 shows a stamp, with its saved score
            // 1234.
            B2Object[] stamps = (B2Object[])Field(Levels, "_stamps");
            Assert.True(Visible(stamps[0]));
            Assert.False(Visible(stamps[1]));
            Assert.Equal("1234", ((B2Label[])Field(Levels, "_scores"))[0].Text);

            B2Object padlock = (B2Object)Field(Levels, "_lock");
            // Two presses of Right move two bosses along, where the padlock shows; two presses of
            // Left return to the first boss, where it hides.
            _game.Press(Keys.Right, Keys.Right);
            Assert.True(Visible(padlock));
            _game.Press(Keys.Left, Keys.Left);
            Assert.False(Visible(padlock));

            // Level 1 is open (0 done), level 2 is not: Enter on it stays here.
            LevelScreen screen = Levels;
            // The screen opens on the first open level, number 1; Down moves to number 2, which is
            // locked, so Enter leaves the screen and its observers unchanged.
            _game.Press(Keys.Down, Keys.Enter);
            _game.Run(1);
            Assert.Same(screen, _game.CurrentScreen);
            Assert.Contains(screen, _game.Observers);

            // Up returns to level 1, which opens its briefing and sets the chosen level and the
            // Campaign mode.
            _game.Press(Keys.Up, Keys.Enter);
            _game.FocusOn<Client>();
            Assert.Equal("freelancer2", GlobalConfig.Instance.CurrentLevel.assetName);
            Assert.Equal(GameMode.Campaign, GlobalConfig.Instance.GameMode);
        }

        /// <summary>
        /// A boss with six levels, four of them done, shows four rows a page: the screen opens, and
        /// comes back from another boss, on the page of the first open level, with the stamps and
        /// scores of the levels on each row.
        /// </summary>
        [Fact]
        public void LevelSelectPagesABossWithMoreLevelsThanRows()
        {
            _game.StartAtMainMenu(GameFixture.Save(true, "Freelancer:0:10", "Freelancer:1:11", "Freelancer:2:12", "Freelancer:3:13"));
            GlobalConfig.Instance.CurrentLevel = null;
            _game.Press(Keys.Down, Keys.Enter);
            // The loading screen runs before the level screen reads the boss list. MonoGame's
            // content manager caches loaded assets, so the two levels appended here reach the
            // level screen.
            _game.RunUntil(() => _game.CurrentScreen is Loading.LoadingScreen);
            B2Engine.Instance.Content.Load<TAGWData.Bosses.ExistingBosses>("Boss/existingbosses").bosses[0].levels.AddRange(new[] { "freelancer4", "freelancer5" });
            _game.FocusOn<LevelScreen>();
            for (int visit = 0; visit < 2; visit++)
            {
                // Levels 0 to 3 are done, so level 4 is the first open one. It sits on the
                // highlighted row 3, and rows 0 to 2 show levels 1 to 3 with scores 11 to 13,
                // which means level 0 has scrolled out of view.
                Assert.Equal(new[] { true, true, true, false }, ((B2Object[])Field(Levels, "_stamps")).Select(Visible));
                Assert.Equal(new[] { "11", "12", "13", "" }, ((B2Label[])Field(Levels, "_scores")).Select(l => l.Text));
                Assert.Equal(3, (int)Field(Levels, "_highlightedRow"));
                // Right and then Left leave and come back to this boss, so the second pass checks
                // that the same view is rebuilt.
                _game.Press(Keys.Right, Keys.Left);
            }
        }

        [Fact]
        public void TutorialHasSevenPagesTurnedWithArrowsAndEscapeReturns()
        {
            ToLevelSelect(GameFixture.Save(false));
            _game.FocusOn<TutorialWarning>();
            _game.Press(Keys.Enter);
            _game.FocusOn<Tutorial>();
            Pages pages = (Pages)Field(_game.Observers.OfType<Tutorial>().Single(), "_tutorialPages");
            Assert.Equal(7, pages.Count);
            // Each page is its own texture, loaded by index from 0 to 6.
            Assert.True(Enumerable.Range(0, 7).All(i => _game.Loaded("Tutorial/en/tutorial" + i)));

            // Eight presses of Right on seven pages stop on the last page, index 6; they do not
            // wrap.
            for (int i = 0; i < 8; i++)
                _game.Press(Keys.Right);
            Assert.Equal(6, pages.GetHighlightedIndex());
            _game.Press(Keys.Left);
            Assert.Equal(5, pages.GetHighlightedIndex());

            _game.Press(Keys.Escape);
            _game.FocusOn<LevelScreen>();
            // T opens the tutorial again from the level select.
            _game.Press(Keys.T);
            _game.FocusOn<Tutorial>();
        }

        [Fact]
        public void LevelBriefsThenFocusedSideRunsAndChosenOrderMounts()
        {
            ToLevelSelect(GameFixture.Save(true));
            Play();
            Client client = Part<Client>("_client");
            Assert.True(Visible(Field(client, "_text")));
            _game.Press(Keys.H);
            Assert.True(Visible(Field(client, "_help")));
            _game.Press(Keys.Enter);
            Assert.False(Visible(Field(client, "_help")));
            Assert.Null(Falling);

            _game.Press(Keys.Escape);
            _game.FocusOn<LevelScreen>();
            Play();
            Begin();
            // Freelancer's first level enables exactly these three components, in this order.
            Assert.Equal(new[] { ComponentID.Lamp, ComponentID.Wire, ComponentID.Screw },
                ((List<ComponentData>)Field(Part<TetraminoeFactory>("_factory"), "_enabledComponents")).Select(c => c.id));
            _game.Run(1);
            // One second of play shows as a consumption starting with "1s".
            Assert.StartsWith("1s", Battery.GetBatteryConsumption());

            // Space: the order panel runs, the board and the battery wait.
            _game.Press(Keys.Space);
            _game.FocusOn<Request>();
            Vector2 at = Falling.Coordinate;
            string used = Battery.GetBatteryConsumption();
            _game.Run(2);
            Assert.Equal(at, Falling.Coordinate);
            Assert.Equal(used, Battery.GetBatteryConsumption());

            // Down moves from the first order to the second, SandGlasses, which the recipe panel
            // then shows.
            _game.Press(Keys.Down);
            Assert.Equal(RequestID.SandGlasses, ((RequestData)Field(Field(Orders, "_recipe"), "_currentRequest")).id);
            Counters[ComponentID.Screw].SetCounter(3);
            Order mounted = (Order)((B2Menu)Field(Orders, "_requestList")).HighlightedOption;
            _game.Press(Keys.Enter);
            // Three screws less the order's use leaves one, so SandGlasses takes two screws.
            Assert.Equal(1, Orders.Repository.GetComponentQuantity(ComponentID.Screw));
            Assert.Equal(new[] { RequestID.MechaFirefly }, Listed.Select(r => r.id));
            _game.RunUntil(() => !Visible(mounted), 2);
            Assert.False(Visible(Field(mounted, "_background")));
            // Mounting an order sets the boss's chronometer running.
            Assert.True((bool)Field(Field(Part<Boss>("_boss"), "_chronometer"), "_running"));

            // Space is only taken once the mode releases its focus lock after the mount animation.
            _game.RunUntil(() => !(bool)Field(Mode, "_focusLocked"));
            _game.Press(Keys.Space);
            _game.Run(1.5);
            Assert.Empty(_game.Observers.OfType<Request>());
            // Leaving the panel closes it within 1.5 s, and the battery resumes.
            Assert.NotEqual(used, Battery.GetBatteryConsumption());
        }

        [Fact]
        public void WinShowsCampaignResultsAndEnterSavesBackToOpenedNextLevel()
        {
            ToLevelSelect(GameFixture.Save(true));
            Play();
            Begin();
            Win(50000);

            Assert.Equal("0s (0%)", ((B2Label)Field(Plate, "_batteryConsumptionValue")).Text);
            // "2/2" means both of this level's orders were mounted, so the delivered sprite is the
            // state shown.
            Assert.Equal("2/2", ((B2Label)Field(Plate, "_mountedValue")).Text);
            Assert.Same(Field(Plate, "_requestDelivered"), Field(Plate, "_requestState"));
            Assert.True(Visible(Field(Plate, "_requestDelivered")));
            Assert.Equal("FuckYeah", Face);
            Assert.Equal(2, Medals.Count);
            _game.Press(Keys.Right);
            Assert.Equal(1, Medals.GetHighlightedIndex());
            _game.Press(Keys.Left);
            // Right and Left page through the two medals and stop at the ends.
            Assert.Equal(0, Medals.GetHighlightedIndex());

            _game.Press(Keys.Enter);
            _game.FocusOn<LevelScreen>();
            // Enter saves the level as Freelancer 0 with the score set in Win, and returns to the
            // level select.
            Assert.Equal(new[] { "Freelancer:0:50000" }, SavedProgress());
            Assert.True(Visible(((B2Object[])Field(Levels, "_stamps"))[0]));
            // With level 0 done, the next open level is 1.
            Assert.Equal(1, (int)Call(Levels, "GetLastValidLevel"));
        }

        [Fact]
        public void LastValidLevelIsOnePastTheBossesHighestCompletedCappedAtItsLast()
        {
            ToLevelSelect(GameFixture.Save(true, "Welvitec:0:1"));
            // Changes the profile in memory; GetLastValidLevel reads it again on every call, so no
            // reload is needed.
            List<LevelProgress> done = GlobalConfig.Instance.LoggedProfile.campaignLevels;
            Func<int> last = () => (int)Call(Levels, "GetLastValidLevel");
            // Only Welvitec has progress, so Freelancer opens at 0.
            Assert.Equal(0, last());
            done.Add(new LevelProgress { boss = TAGWData.Bosses.BossID.Freelancer, number = 1 });
            // Number 1 done, even with 0 skipped, gives one past the highest, which is 2.
            Assert.Equal(2, last());
            done.Add(new LevelProgress { boss = TAGWData.Bosses.BossID.Freelancer, number = 2 });
            // Number 2 done would give 3, but the result stays at 2, which is the cap for this
            // boss here.
            Assert.Equal(2, last());
            _game.Press(Keys.Right);
            // Right selects Welvitec, whose level 0 is done, so its next open level is 1.
            Assert.Equal(1, last());
        }

        [Fact]
        public void MountNeedsEveryComponentAndConsumesExactlyTheOrder()
        {
            ToLevelSelect(GameFixture.Save(true));
            Play();
            Begin();
            _game.Press(Keys.Space);
            _game.FocusOn<Request>();
            Counters[ComponentID.Lamp].SetCounter(2);
            Counters[ComponentID.Wire].SetCounter(1);
            _game.Press(Keys.Enter);
            // With two lamps and one wire the highlighted order cannot mount: the count stays 0/2,
            // both orders stay listed, and nothing is taken.
            Assert.Equal("0/2", Mounted);
            Assert.Equal(2, Listed.Count);
            Assert.Equal(1, Orders.Repository.GetComponentQuantity(ComponentID.Wire));

            Counters[ComponentID.Wire].SetCounter(5);
            _game.Press(Keys.Enter);
            Assert.Equal("1/2", Mounted);
            Assert.Equal(0, Orders.Repository.GetComponentQuantity(ComponentID.Lamp));
            // With five wires it mounts: lamps go from 2 to 0 and wires from 5 to 3, so this order
            // takes two of each.
            Assert.Equal(3, Orders.Repository.GetComponentQuantity(ComponentID.Wire));
            Assert.Equal(new[] { RequestID.SandGlasses }, Listed.Select(r => r.id));
        }

        [Fact]
        public void WelvitecAddsOilOnceToEachOrderAndFallsFaster()
        {
            ToLevelSelect(GameFixture.Save(true));
            // Right selects Welvitec, the boss whose orders gain Oil.
            _game.Press(Keys.Right);
            for (int visit = 0; visit < 2; visit++)
            {
                Play();
                // Each order shows Oil exactly once. The second visit gives the same list, so
                // leaving and replaying the level does not add Oil a second time.
                Assert.Equal(new[] { "ScrewNut3 Oil1", "Wire2 Capacitor2 Oil2" },
                    Listed.Select(r => string.Join(" ", r.components.Select(c => c.component.ToString() + c.quantity))));
                Assert.Single(Orders.NecessaryComponents, c => c.id == ComponentID.Oil);
                if (visit == 0)
                {
                    _game.Press(Keys.Escape);
                    _game.FocusOn<LevelScreen>();
                }
            }

            Begin();
            float start = Falling.Coordinate.Y;
            _game.Run(4.5);
            // 4.5 s of falling covers 9 to 10 rows, about two rows a second.
            Assert.InRange(Falling.Coordinate.Y - start, 9, 10);
        }

        [Fact]
        public void BatteryChangesColourWarnsAndWhenEmptyLosesWithoutProgress()
        {
            ToLevelSelect(GameFixture.Save(true, "Freelancer:0:500"));
            Play();
            Begin();
            B2Object bar = (B2Object)Field(Battery, "_batteryBar");
            Set(Battery, "_elapsedTime", TimeSpan.FromSeconds(45));
            // 45 s is shown as 25%, so a full battery lasts 180 s.
            Assert.Equal("45s (25%)", Battery.GetBatteryConsumption());
            Assert.Equal(25, Battery.GetBatteryConsumptionPercentage());

            Set(Battery, "_elapsedTime", TimeSpan.FromSeconds(100));
            // One frame of running lets the battery apply its colour for the new time; 100 s is
            // about 56% and still shows no warning.
            _game.Run(1.0 / 60);
            Assert.Equal(new Color(190, 190, 0), (Color)Field(bar, "_color"));
            Assert.False(Visible(Field(Battery, "_batteryWarning")));
            Set(Battery, "_elapsedTime", TimeSpan.FromSeconds(150));
            // 150 s is about 83%, which turns the bar red, shows the warning and makes the boss
            // sweat.
            _game.Run(1.0 / 60);
            Assert.Equal(new Color(205, 38, 38), (Color)Field(bar, "_color"));
            Assert.True(Visible(Field(Battery, "_batteryWarning")));
            Assert.Equal("Sweaty", Face);

            Set(Battery, "_elapsedTime", TimeSpan.FromSeconds(179.99));
            // 0.1 s more passes 180 s, which empties the battery and ends the level; the plate
            // shows 100%, none of the three orders mounted, and no medals.
            _game.Run(0.1);
            _game.FocusOn<ResultMenu>();
            Assert.Equal("180s (100%)", ((B2Label)Field(Plate, "_batteryConsumptionValue")).Text);
            Assert.Equal("0/3", ((B2Label)Field(Plate, "_mountedValue")).Text);
            Assert.Same(Field(Plate, "_requestNotDelivered"), Field(Plate, "_requestState"));
            Assert.Equal("Fuu", Face);
            Assert.Equal(0, Medals.Count);

            // Escape saves and plays the level again; nothing was gained.
            _game.Press(Keys.Escape);
            _game.FocusOn<Client>();
            Assert.Equal("freelancer2", GlobalConfig.Instance.CurrentLevel.assetName);
            Assert.Equal(new[] { "Freelancer:0:500" }, SavedProgress());
        }

        [Fact]
        public void MedalsForBatteryUnder30ScoreOver40000AndFiveLevelsCompleted()
        {
            ToLevelSelect(GameFixture.Save(true, "Welvitec:0:1", "Welvitec:1:1", "Welvitec:2:1"));
            Play();
            Begin();
            // 53.9 s is just under 30% of 180 s and 40001 is over 40000, which earns the two
            // medals whose textures are checked next; the five-levels medal does not come yet,
            // with three levels saved and this fourth one just won.
            Win(40001, 53.9);
            Assert.Equal(2, Medals.Count);
            Assert.True(_game.Loaded("Medals/en/employeeeconomist") && _game.Loaded("Medals/en/employeeofthemonth"));
            Assert.False(_game.Loaded("Medals/en/technicianspecialist"));

            _game.Press(Keys.Enter);
            _game.FocusOn<LevelScreen>();
            // After the save the level select highlights the newly opened level, so this plays the
            // fifth one.
            Play();
            Begin();
            // 54 s is exactly 30% and 40000 is not over 40000, so neither of those medals is
            // given; only the medal for five completed levels is.
            Win(40000, 54);
            Assert.Equal(1, Medals.Count);
            Assert.True(_game.Loaded("Medals/en/technicianspecialist"));
        }

        [Fact]
        public void ProgressKeepsTheBestScoreOfALevel()
        {
            ToLevelSelect(GameFixture.Save(true, "Freelancer:0:5000"));
            // Up moves back to level 0, which is already done with 5000.
            _game.Press(Keys.Up);
            Play();
            Begin();
            Win(1000);
            _game.Press(Keys.Escape);
            _game.FocusOn<Client>();
            // Escape on the results saves and replays; 1000 is below 5000, so the saved score is
            // unchanged.
            Assert.Equal(new[] { "Freelancer:0:5000" }, SavedProgress());

            // Escape left the game on the briefing, so Enter starts the same level again.
            Begin();
            Win(7000);
            _game.Press(Keys.Enter);
            _game.FocusOn<LevelScreen>();
            // 7000 beats 5000 and replaces it; the level keeps a single entry.
            Assert.Equal(new[] { "Freelancer:0:7000" }, SavedProgress());
        }
    }
}
