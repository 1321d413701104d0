/*
 * Sets up one boss that swaps among six preloaded face textures. Load runs the base load and then
 * loads all six textures from "Boss/memes", with the normal face shown first. Each Set…Texture
 * override assigns one cached texture to Texture without loading anything. If a setter runs before
 * Load, Texture becomes null.
 */
using ElsaLio.Core;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Welvitec : Boss
    {
        private Texture2D _fuckYeah;
        private Texture2D _fuu;
        private Texture2D _meGusta;
        private Texture2D _normal;
        private Texture2D _smiley;
        private Texture2D _sweaty;

        public override void Load()
        {
            // Called before the texture loads, so the normal face set below replaces anything the
            // base class assigned.
            base.Load();

            _fuckYeah = B2Engine.Instance.Content.Load<Texture2D>("Boss/memes/calufuckyeah");
            _fuu = B2Engine.Instance.Content.Load<Texture2D>("Boss/memes/calufuu");
            _meGusta = B2Engine.Instance.Content.Load<Texture2D>("Boss/memes/calumegusta");
            _normal = B2Engine.Instance.Content.Load<Texture2D>("Boss/memes/calunormal");
            _smiley = B2Engine.Instance.Content.Load<Texture2D>("Boss/memes/calusmiley");
            _sweaty = B2Engine.Instance.Content.Load<Texture2D>("Boss/memes/calusweaty");

            Texture = _normal;
        }

        public override void SetFuckYeahTexture()
        {
            Texture = _fuckYeah;
        }

        public override void SetFuuTexture()
        {
            Texture = _fuu;
        }

        public override void SetMeGustaTexture()
        {
            Texture = _meGusta;
        }

        public override void SetNormalTexture()
        {
            Texture = _normal;
        }

        public override void SetSmileyTexture()
        {
            Texture = _smiley;
        }

        public override void SetSweatyTexture()
        {
            Texture = _sweaty;
        }
    }
}
