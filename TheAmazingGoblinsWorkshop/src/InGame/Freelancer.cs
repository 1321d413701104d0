/*
 * A Boss that swaps in a texture for the current language and runs an animation on itself. The
 * animation behavior receives engine updates only while this object is in the game world.
 */
using ElsaLio.Core;
using Microsoft.Xna.Framework;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Freelancer : Boss
    {
        private B2AnimationBehavior _behavior;

        public override void Load()
        {
            // The base Load runs first, so the language-specific texture set next is the one that
            // stays.
            base.Load();

            LoadTexture("Boss/memes/freelancernormal_" 
                        + GlobalConfig.Instance.CurrentLanguage.abbreviation);

            _behavior = new B2AnimationBehavior();
            _behavior.Player.PlayAnimation("Boss/memes/freelanceranimation");
            _behavior.SetOwner(this);
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            // Registering on addition and unregistering on removal keeps updates tied to the
            // boss's presence in the world.
            B2Engine.Instance.RegisterUpdate(_behavior);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.UnregisterUpdate(_behavior);
            base.ExecuteAfterRemovalRoutine();
        }
    }
}
