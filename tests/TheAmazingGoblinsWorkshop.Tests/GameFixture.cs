using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ElsaLio.Core;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Splash;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TheAmazingGoblinsWorkshop.Tests
{
    /// <summary>
    /// One Game1 for the whole run (the engine and the config are singletons), started under Xvfb
    /// with its saves in a folder of its own. Tests drive it frame by frame on simulated game time
    /// and press keys through MonoGame's own keyboard state.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private static readonly TimeSpan Frame = TimeSpan.FromSeconds(1.0 / 60);

        /// <summary>
        /// The list of keys down that MonoGame's SDL platform keeps (and Keyboard.GetState reads).
        /// </summary>
        private static List<Keys> HeldKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); }
        }

        private TimeSpan _total;

        public Game1 Game { get; private set; }
        public string SaveFolder { get; private set; }

        public GameFixture()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "tagw-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            Game = new Game1();
            Game.RunOneFrame();
        }

        public string SaveFile
        {
            get { return Path.Combine(SaveFolder, "TheAmazingGoblinsWorkshop", "Saves", "config.sav"); }
        }

        /// <summary>
        /// Runs the engine for the given simulated seconds, a frame at a time.
        /// </summary>
        public void Run(double seconds)
        {
            for (int i = 0; i < (int)Math.Ceiling(seconds * 60); i++)
            {
                _total += Frame;
                B2Engine.Instance.Update(new GameTime(_total, Frame));
            }
        }

        /// <summary>
        /// Runs frames until the condition holds (the save thread may be involved), or fails.
        /// </summary>
        public void RunUntil(Func<bool> condition, double maxSeconds = 30)
        {
            DateTime deadline = DateTime.Now.AddSeconds(60);
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < maxSeconds * 60 && DateTime.Now < deadline, "condition not reached");
                Run(1.0 / 60);
                System.Threading.Thread.Sleep(i % 10 == 0 ? 1 : 0);
            }
        }

        /// <summary>
        /// Holds each key for one frame, then releases it and runs one more frame: the game acts on
        /// the release.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                HeldKeys.Add(key);
                Run(1.0 / 60);
                HeldKeys.Remove(key);
                Run(1.0 / 60);
            }
        }

        /// <summary>
        /// Waits until something of the type listens to the keyboard (a scene or menu has focus).
        /// </summary>
        public void FocusOn<T>()
        {
            RunUntil(() => Observers.OfType<T>().Any());
        }

        /// <summary>
        /// Whether the content manager holds the asset (it was loaded since the screen changed).
        /// </summary>
        public bool Loaded(string asset)
        {
            return ((IDictionary<string, object>)Field(B2Engine.Instance.Content, "loadedAssets")).ContainsKey(asset);
        }

        public void Hold(Keys key, double seconds)
        {
            HeldKeys.Add(key);
            Run(seconds);
            HeldKeys.Remove(key);
            Run(1.0 / 60);
        }

        /// <summary>
        /// Holds the key until the condition holds (or fails as RunUntil does), then releases it.
        /// </summary>
        public void HoldUntil(Keys key, Func<bool> condition, double maxSeconds = 30)
        {
            HeldKeys.Add(key);
            try
            {
                RunUntil(condition, maxSeconds);
            }
            finally
            {
                HeldKeys.Remove(key);
            }
            Run(1.0 / 60);
        }

        /// <summary>
        /// Types text into the window as the game's text input would receive it.
        /// </summary>
        public void Type(string text)
        {
            MethodInfo onTextInput = typeof(GameWindow).GetMethod("OnTextInput", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (char c in text)
                onTextInput.Invoke(Game.Window, new object[] { new TextInputEventArgs(c) });
            Run(1.0 / 60);
        }

        /// <summary>
        /// The keyboard observers listening now.
        /// </summary>
        public List<ElsaLio.Input.IB2KeyboardObserver> Observers
        {
            get { return new List<ElsaLio.Input.IB2KeyboardObserver>((List<ElsaLio.Input.IB2KeyboardObserver>)Field(B2Engine.Instance.InputManager, "_observers")); }
        }

        public B2Screen CurrentScreen
        {
            get { return (B2Screen)Field(B2Engine.Instance.ScreenLoader, "_current"); }
        }

        /// <summary>
        /// The objects in the world.
        /// </summary>
        public List<B2Object> World
        {
            get { return new List<B2Object>((List<B2Object>)Field(B2Engine.Instance.GameWorld, "_objects")); }
        }

        /// <summary>
        /// Starts the game over as a player would, from any screen through the fan splash to the
        /// opened title screen, with the given save file text (null: no save).
        /// </summary>
        public void StartAtTitle(string save = null)
        {
            if (File.Exists(SaveFile))
                File.Delete(SaveFile);
            if (save != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
                File.WriteAllText(SaveFile, save);
            }
            B2Engine.Instance.ScreenLoader.LoadScreen(new FanSplash());
            Run(1.0 / 60);
            RunUntil(() => CurrentScreen is Title.TitleScreen && Observers.Count > 0);
        }

        /// <summary>
        /// Starts over at the title with the given save, then Enter: the main menu has focus.
        /// </summary>
        public void StartAtMainMenu(string save)
        {
            StartAtTitle(save);
            Press(Keys.Enter);
            FocusOn<Title.MainMenuScene>();
        }

        /// <summary>
        /// Runs the steps while every save holds back the game's OnSaved handlers (as on a slow
        /// disk), then lets them go. Gives how many of the game's handlers were waiting on OnSaved
        /// when the steps ended.
        /// </summary>
        public int WhileSaving(Action steps)
        {
            System.Threading.ManualResetEventSlim saved = new System.Threading.ManualResetEventSlim();
            SaveFinishedHandler wait = successful => saved.Wait();
            GlobalConfig.Instance.OnSaved += wait;
            try
            {
                steps();
                return ((Delegate)Field(GlobalConfig.Instance, "OnSaved")).GetInvocationList().Length - 1;
            }
            finally
            {
                GlobalConfig.Instance.OnSaved -= wait;
                saved.Set();
            }
        }

        /// <summary>
        /// A save with the profile "Gobby" and its progress given as "Boss:number:score".
        /// </summary>
        public static string Save(bool tutorialPlayed, params string[] progress)
        {
            string levels = string.Concat(progress.Select(p => p.Split(':')).Select(p =>
                "<LevelProgress><boss>" + p[0] + "</boss><number>" + p[1] + "</number><score>" + p[2] + "</score></LevelProgress>"));
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><GlobalConfigData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><lastLoggedProfile>One</lastLoggedProfile><profiles><ProfileData><name>Gobby</name><language><name>English</name><abbreviation>en</abbreviation></language><tutorialPlayed>"
                + (tutorialPlayed ? "true" : "false") + "</tutorialPlayed><soundData><backgroundVolume>1</backgroundVolume><fxVolume>1</fxVolume></soundData><campaignLevels>" + levels
                + "</campaignLevels></ProfileData><ProfileData xsi:nil=\"true\" /><ProfileData xsi:nil=\"true\" /></profiles></GlobalConfigData>";
        }

        public static object Field(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public void Dispose()
        {
            Game.Dispose();
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
