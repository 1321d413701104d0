/*
 * Draws a combo box graphic plus a separate plate that plays a forward pass, then a reverse pass,
 * while the box fades from red back to black. Load builds the plate and its animation behavior,
 * which is registered for updates but stays disabled until PlayPlateAnimation enables it. The
 * plate joins and leaves the game world together with this object through the addition and removal
 * routines. The finish handlers chain from the forward pass to PlayReverseAnimation and then to
 * StopAnimation. Each handler removes itself before the next is attached, so at most one is
 * subscribed at a time.
 */
using ElsaLio.Core;
using ElsaLio.Modifier;
using Microsoft.Xna.Framework;
using System;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class ComboPlate : B2Object
    {
        private B2Object _plate;
        private B2AnimationBehavior _animationBehavior;
        /// <summary>
        /// The fade targets this combo box (see SetOwner in Load), not the plate.
        /// </summary>
        private B2ColorModifier _modifier = new B2ColorModifier(EaseType.QuadraticEaseInOut);

        public override void Load()
        {
            SetPosition(146, 386);
            SetSize(182, 36);
            LoadTexture("Score/combox");
            SetColor(Color.Black);
            SetLayer(0.95f);

            _plate = new B2Object();
            _plate.LoadTexture("Score/plate");
            _plate.SetSize(270, 300);
            _plate.SetPosition(125, 350);
            _plate.SetLayer(0.49f);

            _animationBehavior = new B2AnimationBehavior();
            _animationBehavior.Player.PlayAnimation("Score/plateanimation");
            // Registered for updates below but left disabled, so the plate does not animate until
            // PlayPlateAnimation enables it.
            _animationBehavior.Disable();
            _animationBehavior.SetOwner(_plate);

            B2Engine.Instance.RegisterUpdate(_animationBehavior);

            _modifier.SetOwner(this);

            base.Load();
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_plate);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_plate);
            base.ExecuteAfterRemovalRoutine();
        }

        /// <summary>
        /// Each call starts the forward pass over, dropping the handlers of a pass still playing,
        /// and adds one handler. PlayReverseAnimation removes it after the forward pass finishes.
        /// </summary>
        public void PlayPlateAnimation()
        {
            _animationBehavior.Player.OnAnimationFinished -= PlayReverseAnimation;
            _animationBehavior.Player.OnAnimationFinished -= StopAnimation;
            _animationBehavior.Player.GetAnimation().inverted = false;
            _animationBehavior.Enable();
            _animationBehavior.Player.Play();
            _animationBehavior.Player.OnAnimationFinished += PlayReverseAnimation;
        }

        void PlayReverseAnimation(B2AnimationPlayer player)
        {
            // Turning the same animation around makes the next pass run backward. It is then
            // restarted from index 3 rather than from its end.
            player.GetAnimation().inverted = true;
            player.SetCurrentIndex(3);

            player.OnAnimationFinished -= PlayReverseAnimation;
            player.OnAnimationFinished += StopAnimation;

            // The fade starts with the reverse pass: the box turns red and eases back to black
            // over two seconds.
            _modifier.Start(Color.Red, Color.Black, TimeSpan.FromSeconds(2));
        }

        private void StopAnimation(B2AnimationPlayer player)
        {
            player.OnAnimationFinished -= StopAnimation;

            // Reset here so that a later forward pass, or any other reader of the animation, does
            // not start out inverted.
            player.GetAnimation().inverted = false;
            _animationBehavior.Disable();
        }
    }
}
