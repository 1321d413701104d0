/*
 * Drives the game through start-up and the title screen with simulated key presses, then checks
 * the screens reached, the saved file and the profile rules. Every test shares one GameFixture
 * through the "Game" collection, so they run one after another on the same game and the same
 * GlobalConfig singleton. Each test therefore first puts the game at a known point with
 * StartAtTitle, StartAtMainMenu or a save file of its own. Private state is read by reflection
 * through GameFixture.Field, so renaming a field such as _mainMenu or _scenes breaks these tests
 * only at run time. SaveXml writes save text with the same serializer that ReadSave parses it back
 * with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using ElsaLio.Core;
using ElsaLio.Graphics;
using TAGWData.Bosses;
using TAGWData.GlobalConfig;
using TAGWData.Language;
using TAGWData.Levels;
using TAGWData.Profile;
using TAGWData.Sound;
using TheAmazingGoblinsWorkshop.Common;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.InGame;
using TheAmazingGoblinsWorkshop.Intro;
using TheAmazingGoblinsWorkshop.LevelSelect;
using TheAmazingGoblinsWorkshop.Loading;
using TheAmazingGoblinsWorkshop.Splash;
using TheAmazingGoblinsWorkshop.Title;
using Xunit;

namespace TheAmazingGoblinsWorkshop.Tests
{
    /// <summary>
    /// Start-up and the title screen played with the keyboard, and the rules they rest on.
    /// </summary>
    [Collection("Game")]
    public class TitleTests
    {
        /// <summary>
        /// Shared by the whole collection; whatever one test leaves in the game or config is still
        /// there for the next.
        /// </summary>
        private readonly GameFixture _game;

        public TitleTests(GameFixture game)
        {
            _game = game;
        }

        private static GlobalConfig Config => GlobalConfig.Instance;
        /// <summary>
        /// The cast throws if the current screen is not the title screen, so this is used only once
        /// a test has reached it.
        /// </summary>
        private TitleScreen Screen => (TitleScreen)_game.CurrentScreen;
        /// <summary>
        /// Read again on every use, so it always gives the menu object the main menu scene holds at
        /// that moment.
        /// </summary>
        private MainMenu Menu => (MainMenu)GameFixture.Field(Scene<MainMenuScene>(), "_mainMenu");
        /// <summary>
        /// One serializer serves both SaveXml and ReadSave, so the XML written and the XML read
        /// have the same shape.
        /// </summary>
        private static readonly XmlSerializer Xml = new XmlSerializer(typeof(GlobalConfigData));

        // A save holding the named profiles (null: empty slot), with the default sound and English.
        private static string SaveXml(ProfileID logged, params string[] names)
        {
            // Always three slots, one per ProfileID; SaveXml(ProfileID.Two, "Ann", "Bob") fills
            // slots 0 and 1 and leaves slot 2 null, and a fourth name would overrun the array.
            GlobalConfigData data = new GlobalConfigData { lastLoggedProfile = logged, profiles = new ProfileData[3] };
            for (int i = 0; i < names.Length; i++)
                if (names[i] != null)
                    data.profiles[i] = new ProfileData { name = names[i], soundData = new SoundData(), campaignLevels = new List<LevelProgress>(),
                        language = new LanguageData { name = "English", abbreviation = "en" } };
            MemoryStream stream = new MemoryStream();
            Xml.Serialize(stream, data);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        private GlobalConfigData ReadSave()
        {
            // The using closes the file before the parsed data is returned, so the game can write
            // the save again afterwards.
            using (FileStream stream = File.OpenRead(_game.SaveFile))
                return (GlobalConfigData)Xml.Deserialize(stream);
        }

        /// <summary>
        /// Single throws if the title screen holds no scene of type T, or more than one.
        /// </summary>
        private T Scene<T>() => ((System.Collections.IDictionary)GameFixture.Field(Screen, "_scenes")).Values.OfType<T>().Single();

        private static object Field(object owner, string name) => GameFixture.Field(owner, name);

        [Fact]
        public void StartUpGoesThroughSplashesIntroAndLoadingToTitleWithAutomaticProfile()
        {
            // With no save file the game must make the automatic profile, which the last asserts
            // check.
            if (File.Exists(_game.SaveFile))
                File.Delete(_game.SaveFile);
            B2Engine.Instance.ScreenLoader.LoadScreen(new FanSplash());
            _game.Run(1.0 / 60);
            List<Type> seen = new List<Type>();
            Dictionary<Type, int> frames = new Dictionary<Type, int>();
            // Records the order of screens, with a repeat of the same screen in a row kept once,
            // and counts the frames spent on each type; it returns true so it can lead the && in
            // RunUntil and run on every check.
            Func<bool> note = () =>
            {
                Type type = _game.CurrentScreen.GetType();
                if (seen.LastOrDefault() != type)
                    seen.Add(type);
                frames[type] = frames.GetValueOrDefault(type) + 1;
                return true;
            };

            // Waits until an IntroScreen is among the fixture's observers, so the Space press
            // below reaches it.
            _game.RunUntil(() => note() && _game.Observers.Any(o => o is IntroScreen));
            Assert.True(_game.Loaded("Intro/en/intro"));
            _game.Press(Keys.Space);
            // The loading screen has to follow soon after the press.
            _game.RunUntil(() => note() && _game.CurrentScreen is LoadingScreen, 0.1);
            _game.RunUntil(() => note() && _game.CurrentScreen is TitleScreen && _game.Observers.Count > 0);

            // Each screen appears once and in this order, so none is shown twice.
            Assert.Equal(new[] { typeof(FanSplash), typeof(BriteDorSplash), typeof(IntroScreen), typeof(LoadingScreen), typeof(TitleScreen) }, seen);
            // At 60 frames to the second this allows the second splash between three and four
            // seconds, 180 to 240 frames.
            Assert.InRange(frames[typeof(BriteDorSplash)], 3 * 60, 4 * 60);
            Assert.True(frames[typeof(IntroScreen)] < 60, "the key did not skip the intro");
            Assert.Same(Config.LoggedProfile, Config.GetProfile(ProfileID.One));
            // The automatic profile is named "UN", is flagged as automatic and is the only
            // profile.
            Assert.Equal(("UN", true, 1), (Config.LoggedProfile.name, Config.LoggedProfile.automaticallyCreated, Config.CountProfiles()));
        }

        [Fact]
        public void FirstRunNameReplacesAutomaticProfileIsSavedAndGreeted()
        {
            _game.StartAtTitle();
            // A save that fails (a folder stands where the file goes) asks for the name again.
            Directory.CreateDirectory(_game.SaveFile);
            _game.Press(Keys.Enter);
            _game.Type("Gobby");
            _game.Press(Keys.Enter);
            // After the failed save the name editor takes focus again.
            _game.FocusOn<TextEditor>();
            Directory.Delete(_game.SaveFile);
            _game.Type("Gobby");
            _game.Press(Keys.Enter);
            _game.FocusOn<MainMenuScene>();
            B2Label greeting = (B2Label)Field(Scene<MainMenuScene>(), "_profileName");
            _game.RunUntil(() => greeting.Text == "Gobby");
            Assert.Equal(new[] { "Gobby", null, null }, ReadSave().profiles.Select(p => p?.name));

            // Starting again from the saved text, Enter goes straight to the main menu with no
            // editor, because the profile already has a name.
            _game.StartAtTitle(File.ReadAllText(_game.SaveFile));
            _game.Press(Keys.Enter);
            Assert.Equal(TitleScreen.SceneKind.MainMenu, Screen.CurrentSceneKind);
            Assert.DoesNotContain(_game.Observers, o => o is TextEditor);
        }

        [Fact]
        public void MainMenuHandSkipsTheDisabledEntryAndEnterOpensTheEntry()
        {
            _game.StartAtMainMenu(SaveXml(ProfileID.One, "Ann"));
            B2Object hand = (B2Object)Field(Menu, "_indicator");
            // Three Downs reach Credits and two Ups come back to Campaign; the disabled entry the
            // hand skips lies on this path.
            _game.Press(Keys.Down, Keys.Down, Keys.Down);
            Assert.Equal("Credits", Menu.HighlightedOption.Name);
            // The hand moves with the highlight and sits level with it.
            Assert.Equal(Menu.HighlightedOption.GetPosition().Y, hand.GetPosition().Y);
            _game.Press(Keys.Up, Keys.Up);
            Assert.Equal("Campaign", Menu.HighlightedOption.Name);

            _game.Press(Keys.Enter);
            Assert.Equal(GameMode.Campaign, Config.GameMode);
            // Enter does not switch screens at once: a LevelScreen waits in the loader's
            // _afterLoading field to follow loading.
            Assert.IsType<LevelScreen>(Field(B2Engine.Instance.ScreenLoader, "_afterLoading"));
        }

        [Fact]
        public void ProfilesCreateInAnEmptySlotAndLogInAFilledOneSaving()
        {
            _game.StartAtMainMenu(SaveXml(ProfileID.One, "Ann", "Bob"));
            _game.Press(Keys.Space);
            _game.FocusOn<ProfileScene>();
            // Two Rights from slot one reach the empty slot three, and Enter on an empty slot
            // opens name entry.
            _game.Press(Keys.Right, Keys.Right, Keys.Enter);
            _game.Type("Cid");
            _game.Press(Keys.Enter);
            Assert.Equal("Cid", Config.GetProfile(ProfileID.Three).name);
            // Escape again while the save runs starts no second save.
            Assert.Equal(1, _game.WhileSaving(() => _game.Press(Keys.Escape, Keys.Escape)));
            _game.FocusOn<MainMenuScene>();
            Assert.Equal("Cid", ReadSave().profiles[2].name);

            _game.Press(Keys.Space);
            _game.FocusOn<ProfileScene>();
            // Left from slot three reaches Bob in slot two; Enter on a filled slot logs him in and
            // saves him as the last logged profile.
            _game.Press(Keys.Left, Keys.Enter);
            _game.FocusOn<MainMenuScene>();
            Assert.Equal("Bob", Config.LoggedProfile.name);
            Assert.Equal(ProfileID.Two, ReadSave().lastLoggedProfile);
        }

        [Fact]
        public void OptionsVolumesStepWithinZeroToTwoLanguageCyclesAndAllIsSaved()
        {
            _game.StartAtMainMenu(SaveXml(ProfileID.One, "Ann"));
            _game.Press(Keys.Down, Keys.Down, Keys.Enter);
            _game.FocusOn<OptionsScene>();
            SoundData sound = Config.LoggedProfile.soundData;
            _game.Press(Keys.Right);
            // Four decimal places, because the float 1.4 is not exactly the double 1.4.
            Assert.Equal(1.4, sound.backgroundVolume, 4);
            // More presses stop at the upper bound of 2 instead of going past it.
            _game.Press(Keys.Right, Keys.Right, Keys.Right, Keys.Right);
            Assert.Equal(2f, sound.backgroundVolume);
            _game.Press(Keys.Down);
            // Eight Lefts drive the effects volume down to the lower bound of 0 and hold it there.
            _game.Press(Enumerable.Repeat(Keys.Left, 8).ToArray());
            Assert.Equal(0f, sound.fxVolume);

            Assert.False(_game.Loaded("TitleScene/pt/pressstart"));
            // Changing the language loads the Portuguese assets of both the title and the menu
            // scenes at once.
            _game.Press(Keys.Down, Keys.Right);
            Assert.Equal("pt", Config.CurrentLanguage.abbreviation);
            Assert.True(_game.Loaded("TitleScene/pt/pressstart") && _game.Loaded("MainMenuScene/pt/quickplayoption"));

            // Leaving the options with Escape is what writes the volumes and language to the file.
            _game.Press(Keys.Escape);
            _game.FocusOn<MainMenuScene>();
            ProfileData saved = ReadSave().profiles[0];
            Assert.Equal((2f, 0f, "pt"), (saved.soundData.backgroundVolume, saved.soundData.fxVolume, saved.language.abbreviation));
        }

        [Fact]
        public void CreditsOpenOverTheMenuAndBClosesThem()
        {
            _game.StartAtMainMenu(SaveXml(ProfileID.One, "Ann"));
            object credits = Field(Scene<MainMenuScene>(), "_credits");
            // While the credits overlay is visible the menu ignores Down and stays on Credits.
            _game.Press(Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
            Assert.True((bool)Field(credits, "_visible"));
            _game.Press(Keys.Down);
            Assert.Equal("Credits", Menu.HighlightedOption.Name);

            // B hides the overlay, and after that Down moves on to Exit again.
            _game.Press(Keys.B);
            Assert.False((bool)Field(credits, "_visible"));
            _game.Press(Keys.Down);
            Assert.Equal("Exit", Menu.HighlightedOption.Name);
        }

        [Fact]
        public void ExitEscapeGoesBackAndEnterClosesTheGame()
        {
            _game.StartAtMainMenu(SaveXml(ProfileID.One, "Ann"));
            _game.Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
            _game.FocusOn<ExitScene>();
            _game.Press(Keys.Escape);
            _game.FocusOn<MainMenuScene>();
            _game.Press(Keys.Enter);
            _game.FocusOn<ExitScene>();
            Assert.False((bool)Field(_game.Game, "_shouldExit"));
            // In the exit scene Enter asks the game to close; the finally block clears the base
            // Game flags even when the assert fails.
            try
            {
                _game.Press(Keys.Enter);
                Assert.True((bool)Field(_game.Game, "_shouldExit"));
            }
            finally
            {
                // The fixture's game goes on for the other tests.
                foreach (string flag in new[] { "_shouldExit", "_suppressDraw" })
                    typeof(Microsoft.Xna.Framework.Game).GetField(flag, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_game.Game, false);
            }
        }

        [Fact]
        public void MissingOrUnreadableSaveGivesAFreshConfigWithTheAutomaticProfile()
        {
            // File.WriteAllText needs the folder to exist.
            Directory.CreateDirectory(Path.GetDirectoryName(_game.SaveFile));
            // null stands for no file at all; the others are an empty file, text that is not XML
            // and XML cut off mid-tag.
            foreach (string text in new[] { null, "", "not xml", "<GlobalConfigData><profiles><ProfileData><na" })
            {
                // A good save is loaded first, so the fresh config below cannot be left over from
                // an earlier run.
                File.WriteAllText(_game.SaveFile, SaveXml(ProfileID.Two, "Ann", "Bob"));
                Config.Load();
                Assert.Equal("Bob", Config.LoggedProfile.name);

                File.Delete(_game.SaveFile);
                if (text != null)
                    File.WriteAllText(_game.SaveFile, text);
                Config.Load();
                Assert.Same(Config.LoggedProfile, Config.GetProfile(ProfileID.One));
                // Each bad or missing file gives the single automatic "UN" profile in English.
                Assert.Equal(("UN", true, 1, "en"), (Config.LoggedProfile.name, Config.LoggedProfile.automaticallyCreated, Config.CountProfiles(), Config.CurrentLanguage.abbreviation));
            }
        }

        [Fact]
        public void SaveThenLoadGivesBackProfilesVolumesLanguageAndProgress()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_game.SaveFile));
            File.WriteAllText(_game.SaveFile, SaveXml(ProfileID.One, "Ann"));
            Config.Load();
            // Bob goes into slot three with values that all differ from the defaults, so each one
            // proves it went through the file.
            Config.CreateNewProfile("Bob", ProfileID.Three);
            Config.LogProfile(ProfileID.Three);
            ProfileData bob = Config.LoggedProfile;
            bob.soundData.backgroundVolume = 0.4f;
            bob.soundData.fxVolume = 1.8f;
            bob.language = new LanguageData { name = "Português", abbreviation = "pt" };
            bob.tutorialPlayed = true;
            bob.campaignLevels.Add(new LevelProgress { boss = BossID.Welvitec, number = 2, score = 1234 });
            Config.Save();

            Config.Load();
            ProfileData loaded = Config.LoggedProfile;
            // Load builds new profile objects instead of keeping the ones already in memory.
            Assert.NotSame(bob, loaded);
            // The empty slot two stays null after the round trip.
            Assert.Equal(new[] { "Ann", null, "Bob" }, new[] { ProfileID.One, ProfileID.Two, ProfileID.Three }.Select(id => Config.GetProfile(id)?.name));
            Assert.Equal((0.4f, 1.8f, "pt", true), (loaded.soundData.backgroundVolume, loaded.soundData.fxVolume, Config.CurrentLanguage.abbreviation, loaded.tutorialPlayed));
            LevelProgress level = loaded.campaignLevels.Single();
            Assert.Equal((BossID.Welvitec, 2, 1234), (level.boss, level.number, level.score));
        }

        [Fact]
        public void NameEditorTakesThreeToTenCharactersAndBackspace()
        {
            // A bare screen, so no title scene also reacts to the keys.
            B2Engine.Instance.ScreenLoader.LoadScreen(new B2Screen());
            _game.Run(0.1);
            TextEditor editor = new TextEditor();
            editor.Load();
            string finished = null;
            editor.OnFinish += e => finished = e.TypedText;
            editor.Active();
            try
            {
                _game.Type("abx");
                // "abx" with one Backspace leaves "ab"; Enter on two characters does not finish.
                _game.Press(Keys.Back, Keys.Enter);
                Assert.Null(finished);
                _game.Type("c");
                _game.Press(Keys.Enter);
                Assert.Equal("abc", finished);

                // "abc" is kept after finishing, and the eleven letters added stop at ten
                // characters, giving "abcdefghij".
                _game.Type("defghijklmn");
                Assert.Equal("abcdefghij", editor.TypedText);
                _game.Press(Keys.Back);
                Assert.Equal("abcdefghi", editor.TypedText);
            }
            finally
            {
                // Switched off so the editor stops taking keys in later tests.
                editor.Deactive();
            }
        }

        [Fact]
        public void DeletingTheLoggedProfileLogsAnotherAndDeletingTheLastAsksForAName()
        {
            _game.StartAtMainMenu(SaveXml(ProfileID.Two, "Ann", "Bob"));
            _game.Press(Keys.Space);
            _game.FocusOn<ProfileScene>();
            // A single D followed by Escape deletes nothing; the second D is the one that deletes.
            _game.Press(Keys.Right, Keys.D, Keys.Escape);
            Assert.False(Config.IsProfileSlotEmpty(ProfileID.Two));
            _game.Press(Keys.D, Keys.D);
            Assert.True(Config.IsProfileSlotEmpty(ProfileID.Two));
            // Still within the main menu's greeting time; no profile is logged until the scene is left.
            _game.Run(0.5);

            _game.Press(Keys.Escape);
            _game.FocusOn<MainMenuScene>();
            Assert.Equal("Ann", Config.LoggedProfile.name);
            Assert.Null(ReadSave().profiles[1]);

            _game.Press(Keys.Space);
            _game.FocusOn<ProfileScene>();
            // Deleting Ann leaves no profiles, so name entry opens and the typed name goes into
            // slot one.
            _game.Press(Keys.Left, Keys.D, Keys.D);
            Assert.Equal(0, Config.CountProfiles());
            _game.Type("Cid");
            _game.Press(Keys.Enter);
            Assert.Equal("Cid", Config.GetProfile(ProfileID.One).name);
        }

        [Fact]
        public void VolumePreviewIsClampedToZeroToTwo()
        {
            _game.StartAtTitle(SaveXml(ProfileID.One, "Ann"));
            // The audio engine is read from a private field of TitleSounds.
            AudioEngine audio = (AudioEngine)Field(TitleSounds.Instance, "_audioEngine");
            // A value above 2 is cut to 2, a value below 0 is raised to 0, and 0.8 is kept as it
            // is.
            foreach (var (set, expected) in new[] { (2.6f, 2f), (-0.4f, 0f), (0.8f, 0.8f) })
            {
                TitleSounds.Instance.SetVolumePreviewVolume(set);
                Assert.Equal(expected, ((float[])Field(audio.GetCategory("VolumePreview"), "_volume"))[0]);
            }
        }
    }
}
