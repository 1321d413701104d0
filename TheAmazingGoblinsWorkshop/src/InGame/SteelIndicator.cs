/*
 * Animated marker that eases vertically to a given height while its animation plays, then stops
 * the animation when the move ends. Load sets up the animation behavior, the ease-out position
 * modifier and the steel sprite, and wires the modifier's finish to Stop. The addition and removal
 * routines keep the steel sprite in the world together with the marker.
 */
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Modifier;
using System;

namespace TheAmazingGoblinsWorkshop.InGame
{
    /// <summary>
    /// Marker beside the order list: the icon slides vertically to the highlighted order while a
    /// looping animation plays, and a separate steel bar sprite is kept in the world alongside it.
    /// </summary>
    public class SteelIndicator : B2Object
    {       
        B2Object _steel;

        B2AnimationBehavior _animationBehavior;
        B2PositionModifier _positionModifier;

        public override void Load()
        {
            _animationBehavior = new B2AnimationBehavior();
            _animationBehavior.Player.PlayAnimation("Requests/steelindicatoranimation");
            _animationBehavior.Player.GetAnimation().loop = true;

            _animationBehavior.SetOwner(this);

            #region Request Icon Base
            LoadTexture("Requests/steelindicator");
            SetSize(48, 48);
            SetLayer(0.48f);
            SetPosition(800, 380);
            #endregion

            _positionModifier = new B2PositionModifier(ElsaLio.Modifier.EaseType.CubicEaseOut);
            _positionModifier.SetOwner(this);
            // The animation is registered for updates only while a move runs, and this handler
            // unregisters it once the ease completes.
            _positionModifier.OnFinished += Stop;

            _steel = new B2Object();
            _steel.LoadTexture("Requests/steel");
            _steel.SetSize(20, 595);
            _steel.SetPosition(800, 380);
            _steel.SetLayer(0.49f);      
            
            base.Load();            
        }

        public override void ExecuteAfterAdditionRoutine()
        {
           B2Engine.Instance.GameWorld.Add(_steel);           
           base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_steel);            
            base.ExecuteAfterRemovalRoutine();
        }

        public void Move(float verticalPosition)
        {          
           Vector2 moveDestination = Vector2.Zero;
           // X is kept from the current position, so only the height changes.
           moveDestination.X = this.GetPosition().X;
           moveDestination.Y = verticalPosition;

           // Moving up the screen (a smaller Y) plays the looping animation inverted; moving down
           // or staying level plays it forward.
           if (moveDestination.Y < this.GetPosition().Y)
               _animationBehavior.Player.GetAnimation().inverted = true;
           else
               _animationBehavior.Player.GetAnimation().inverted = false;

           // The ease lasts 0.3 seconds, after which the modifier's OnFinished calls Stop.
           _positionModifier.Start(moveDestination,TimeSpan.FromSeconds(0.3f));

           // Registered after the ease starts; Stop removes it when the modifier finishes.
           B2Engine.Instance.RegisterUpdate(_animationBehavior);
        }

        void Stop(B2Modifier modifier)
        {            
            B2Engine.Instance.UnregisterUpdate(_animationBehavior);
        }        
    }
}
