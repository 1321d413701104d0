/*
 * Builds a loading screen from a full-screen background, a gear, a label backdrop and a label in
 * the current language. The gear spins while the screen is open. Load only prepares the rotation
 * modifier. The opening routine starts a looping turn, and the closing routine stops it.
 */
using System;

using Microsoft.Xna.Framework;

using ElsaLio.Core;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.Loading
{
    public class LoadingScreen : B2LoadingScreen
    {
        B2RotationModifier _rotationModifier;

        public override void Load()
        {
            B2Object loadingBackground = new B2Object();
            loadingBackground.LoadTexture("Loading/background");
            loadingBackground.SetSize(1280, 720);
            loadingBackground.SetPosition(640, 360);
            loadingBackground.SetLayer(1);

            AddObject(loadingBackground);

            B2Object loadingGear = new B2Object();
            loadingGear.LoadTexture("Loading/gear");
            loadingGear.SetSize(135, 135);
            loadingGear.SetPosition(870, 600);
            loadingGear.SetLayer(0.98f);

            AddObject(loadingGear);

            B2Object loadingLabelBackground = new B2Object();
            loadingLabelBackground.LoadTexture("Loading/labelbackground");
            loadingLabelBackground.SetSize(365, 110);
            loadingLabelBackground.SetPosition(1060, 605);
            loadingLabelBackground.SetLayer(0.99f);

            AddObject(loadingLabelBackground);

            B2Object loadingLabel = new B2Object();
            loadingLabel.LoadTexture("Loading/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/loadinglabel");
            loadingLabel.SetSize(253, 50);
            loadingLabel.SetPosition(1065, 605);
            loadingLabel.SetLayer(0.98f);

            AddObject(loadingLabel);

            // Created and tied to the gear in Load, but not started here, so the gear stays still
            // until the opening routine runs.
            _rotationModifier = new B2RotationModifier(EaseType.Linear);
            _rotationModifier.SetOwner(loadingGear);

            base.Load();
        }

        /// <summary>
        /// One full turn, 0 to 2π radians, takes 2 seconds, which is 180 degrees per second, and
        /// the rotation loops.
        /// </summary>
        protected override void ExecuteAfterOpeningRoutine(B2Transition transition)
        {
            _rotationModifier.SetLoop(true, false);
            _rotationModifier.Start(0, MathHelper.ToRadians(360), TimeSpan.FromSeconds(2));
            
            base.ExecuteAfterOpeningRoutine(transition);
        }

        /// <summary>
        /// Stops the rotation before the base closure runs.
        /// </summary>
        protected override void ExecuteAfterClosureRoutine(B2Transition transition)
        {
            _rotationModifier.Stop();
            
            base.ExecuteAfterClosureRoutine(transition);
        }
    }
}
