/*
 * Plays a boxing effect: a box sprite rises while a separate order sprite falls into it, growing
 * and turning a quarter turn. The order then disappears and the box sinks back to its rest
 * position. Load must run before Active, and the end of the order's move triggers FinishBoxing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Modifier;
using ElsaLio.Graphics;
using ElsaLio.Util;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class BoxingAnimation : B2Object
    {
        /// <summary>
        /// Moves the box itself with BackIn easing, and is reused for both the rise and the return.
        /// </summary>
        private B2PositionModifier _positionModifier;

        //Order Animation
        private B2ScaleModifier _orderScaleModifier;
        private B2RotationModifier _orderRotationModifier;
        private B2PositionModifier _orderPositionModifier;
        /// <summary>
        /// A separate object rather than a child, so this object's addition and removal routines
        /// put it into and take it out of the game world.
        /// </summary>
        private B2Object _order;

        public override void Load()
        {
            LoadTexture("Requests/box");
            SetSize(365, 210);
            SetPosition(1150, 810);
            SetLayer(0.2f);

            //Box Animation
            _positionModifier = new B2PositionModifier(EaseType.BackIn);
            _positionModifier.SetOwner(this);
            

            //Order Animation
            _order = new B2Object();
            _order.SetSize(235, 250);
            _order.SetPosition(1175, 390);
            _order.SetLayer(0.21f);
            // Stays hidden until Active loads a request texture into it.
            _order.Hide();

            _orderPositionModifier = new B2PositionModifier(EaseType.BackIn);
            _orderPositionModifier.SetOwner(_order);

            _orderScaleModifier = new B2ScaleModifier(EaseType.Linear);
            _orderScaleModifier.SetOwner(_order);

            _orderRotationModifier = new B2RotationModifier(EaseType.Linear);
            _orderRotationModifier.SetOwner(_order);

            base.Load();
        }

        public void Active(string requestAssetName)
        {
            Show();

            // For a request asset name "x", the path becomes "Requests/single/xsingle".
            _order.LoadTexture("Requests/single/" + requestAssetName + "single");
            _order.Show();

            _orderScaleModifier.Start(0.8f, 1, TimeSpan.FromSeconds(0.3));
            _orderRotationModifier.Start(0, MathHelper.PiOver2, TimeSpan.FromSeconds(0.6));
            // Scale ends at 0.3 s and rotation at 0.6 s, so this 0.8 s move finishes last. Its end
            // point is the box's raised position, so the order lands in the box.
            _orderPositionModifier.Start(new Vector2(1175, 390), new Vector2(1150, 680), TimeSpan.FromSeconds(0.8));
            // FinishBoxing detaches itself, so each run of Active leaves no handler behind once
            // the move completes.
            _orderPositionModifier.OnFinished += FinishBoxing;

            // The box rises 130 units, from 810 to 680, in 0.5 s, so it is up before the order
            // arrives at 0.8 s.
            _positionModifier.Start(new Vector2(1150, 680), TimeSpan.FromSeconds(0.5));
        }

        private void FinishBoxing(B2Modifier modifier)
        {
            modifier.OnFinished -= FinishBoxing;
            _order.Hide();
            // Goes back to the rest position set in Load, faster than the rise.
            _positionModifier.Start(new Vector2(1150, 810), TimeSpan.FromSeconds(0.3));
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            // The order is not added through AddObject, so it has to enter the game world here.
            B2Engine.Instance.GameWorld.Add(_order);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_order);
            base.ExecuteAfterRemovalRoutine();
        }
        
    }
}
