/*
 * Draws a lever that is grey while inactive and full white while active, and plays a pull
 * animation on request. Play registers the animation with looping on. When a pass finishes,
 * AnimateBack turns looping off and reverses it, and when that reverse pass finishes,
 * StopAnimation unregisters the behavior.
 */
using ElsaLio.Core;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Lever : B2Object
    {
        private B2AnimationBehavior _behavior;

        public override void Load()
        {
            SetSize(111, 316);
            SetPosition(1055, 350);
            SetLayer(0.49f);
            LoadTexture("Requests/lever");

            _behavior = new B2AnimationBehavior();
            _behavior.SetOwner(this);
            _behavior.Player.PlayAnimation("Requests/leveranimation");

            // The lever starts out grey (85, 85, 85) until Active is called.
            Deactive();

            base.Load();
        }

        public void Active()
        {
            SetColor(255, 255, 255);
        }

        public void Deactive()
        {
            SetColor(85, 85, 85);
        }

        public void Play()
        {
            B2Engine.Instance.RegisterUpdate(_behavior);
            _behavior.Player.OnAnimationFinished += AnimateBack;
            _behavior.Player.GetAnimation().loop = true;
            _behavior.Player.GetAnimation().inverted = false;
            // Each Play restarts the forward pass from the first frame.
            _behavior.Player.SetCurrentIndex(0);
        }

        private void AnimateBack(B2AnimationPlayer player)
        {
            player.OnAnimationFinished -= AnimateBack;
            // Looping is switched off so the reverse pass ends once and raises the finish event
            // that StopAnimation waits for.
            player.GetAnimation().loop = false;
            player.GetAnimation().inverted = true;
            player.OnAnimationFinished += StopAnimation;
        }

        private void StopAnimation(B2AnimationPlayer player)
        {
            player.OnAnimationFinished -= StopAnimation;
            B2Engine.Instance.UnregisterUpdate(_behavior);
        }
    }
}
