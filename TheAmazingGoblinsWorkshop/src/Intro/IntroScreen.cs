/*
 * Plays the intro video for the current language and moves to the title screen either one second
 * before the video ends or as soon as any key is released. Once the opening transition has run,
 * the chronometer starts toward its mark and the keyboard observer is attached. Both paths meet in
 * the parameterless CloseIntro, which loads the title screen behind a loading screen. Closing the
 * screen stops the video.
 */
using System;
using ElsaLio.Core;
using ElsaLio.Graphics;
using Microsoft.Xna.Framework;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Loading;
using TheAmazingGoblinsWorkshop.Title;
using ElsaLio.Util;
using ElsaLio.Input;

namespace TheAmazingGoblinsWorkshop.Intro
{
    public class IntroScreen : B2Screen, IB2KeyboardObserver
    {
        private B2Chronometer _chronometer;
        private B2Video _intro;

        public override void Load()
        {
            _chronometer = new B2Chronometer();
            _intro = new B2Video();
            _intro.LoadVideo("Intro/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/intro");
            _intro.SetSize(1280, 720);
            _intro.SetPosition(640, 360);
            
            AddObject(_intro);

            base.Load();
        }

        protected override void ExecuteAfterOpeningRoutine(B2Transition transition)
        {
            // Example: a 30-second video sets the mark at 29 seconds. The timer starts only after
            // the opening transition, not in Load.
            TimeSpan markTime = _intro.Video.Duration.Subtract(TimeSpan.FromSeconds(1));
            _chronometer.Start(markTime);
            _chronometer.OnMarkReached += CloseIntro;

            B2Engine.Instance.InputManager.AddKeyboardObserver(this);

            base.ExecuteAfterOpeningRoutine(transition);
        }

        protected override void ExecuteAfterClosureRoutine(B2Transition transition)
        {
            _intro.VideoPlayer.Stop();

            base.ExecuteAfterClosureRoutine(transition);
        }

        private void CloseIntro(B2Chronometer chronometer)
        {
            // Unsubscribed so the mark cannot lead to CloseIntro a second time.
            chronometer.OnMarkReached -= CloseIntro;

            CloseIntro();
        }

        private void CloseIntro()
        {
            // The observer is removed and the chronometer stopped first, so neither further key
            // releases nor the mark can request the title screen again.
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            _chronometer.Stop();

            B2Engine.Instance.ScreenLoader.LoadScreen(new TitleScreen(), new LoadingScreen());
        }

        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            // Any released key skips the intro, not only a specific one.
            if (keyboard.GetReleasedKeys().Count > 0) 
                CloseIntro();
        }
    }
}
