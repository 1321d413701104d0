// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElsaLio.Core;

namespace ElsaLio.Graphics
{
    /// <summary>
    /// Where the text sits against the label's position: Center (the default) centres it, Left
    /// starts it there, Right ends it there. Vertically it is always centred.
    /// </summary>
    public enum TextAlignment
    {
        Center,
        Left,
        Right
    }

    public class B2Label : B2Object
    {
        private SpriteFont _font;

        public string Text { get; set; }
        public TextAlignment Alignment { get; set; }

        public void LoadFont(string path)
        {
            _font = B2Engine.Instance.Content.Load<SpriteFont>(path);
        }

        internal override void Draw(SpriteBatch batch)
        {
            if (_font == null || string.IsNullOrEmpty(Text))
                return;

            Vector2 measure = _font.MeasureString(Text);
            Vector2 origin = new Vector2(measure.X / 2, measure.Y / 2);
            if (Alignment == TextAlignment.Left)
                origin.X = 0;
            else if (Alignment == TextAlignment.Right)
                origin.X = measure.X;

            batch.DrawString(_font, Text, _position, _color, _rotation, origin, _scale, SpriteEffects, 0);
        }
    }
}
