/*
 * Shows a full-screen 1280x720 image centred at (640, 360) and, three seconds after the screen's
 * opening transition, loads the intro screen.
 */
using System;
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Util;
using TheAmazingGoblinsWorkshop.Intro;

namespace TheAmazingGoblinsWorkshop.Splash
{
    public class BriteDorSplash : B2Screen
    {
        private B2Object _britedorSplash;
        private B2Chronometer _chronometer;

        public override void Load()
        {
            _britedorSplash = new B2Object();
            _britedorSplash.LoadTexture("Splash/britedorsplash");
            _britedorSplash.SetPosition(640, 360);
            _britedorSplash.SetSize(1280, 720);
            AddObject(_britedorSplash);
            _chronometer = new B2Chronometer();
            base.Load();
        }

        protected override void ExecuteAfterOpeningRoutine(B2Transition transition)
        {
            // The three seconds are counted from the end of the opening transition, not from Load.
            _chronometer.Start(TimeSpan.FromSeconds(3));
            _chronometer.OnMarkReached += CloseSplash;

            base.ExecuteAfterOpeningRoutine(transition);
        }

        private void CloseSplash(B2Chronometer chronometer)
        {
            // Unsubscribes before loading the next screen so the handler runs only once per
            // subscription.
            chronometer.OnMarkReached -= CloseSplash;
            B2Engine.Instance.ScreenLoader.LoadScreen(new IntroScreen(), null);
        }


    }
}
