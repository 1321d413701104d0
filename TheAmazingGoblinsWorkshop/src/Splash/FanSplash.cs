/*
 * Loads the global configuration, plays a full-screen splash video and opens the BriteDor splash
 * one second before the video's duration runs out.
 */
using System;
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Util;

namespace TheAmazingGoblinsWorkshop.Splash
{
    /// <summary>
    /// First splash screen: plays a video, then opens the BriteDor splash.
    /// </summary>
    public class FanSplash : B2Screen
    {
        private B2Video _fanSplash;
        private B2Chronometer _chronometer;

        public override void Load()
        {
            // Loaded before anything else on this screen, since the main menu's texture paths read
            // the logged profile from this configuration.
            GameConfig.GlobalConfig.Instance.Load();

            _fanSplash = new B2Video();
            _fanSplash.LoadVideo("Splash/fansplash");
            _fanSplash.SetPosition(640, 360);
            _fanSplash.SetSize(1280, 720);
            AddObject(_fanSplash);

            _chronometer = new B2Chronometer();
            
            base.Load();
        }

        protected override void ExecuteAfterOpeningRoutine(B2Transition transition)
        {
            // For a 6-second video the mark falls 5 seconds after the opening transition ends.
            TimeSpan markTime = _fanSplash.Video.Duration.Subtract(TimeSpan.FromSeconds(1));
            _chronometer.Start(markTime);
            _chronometer.OnMarkReached += CloseSplash;
            base.ExecuteAfterOpeningRoutine(transition);
        }

        private void CloseSplash(B2Chronometer chronometer)
        {
            // Detaching first keeps a looping or repeated mark from loading the next screen twice.
            chronometer.OnMarkReached -= CloseSplash;
            B2Engine.Instance.ScreenLoader.LoadScreen(new BriteDorSplash(), null);
        }

        
    }
}
