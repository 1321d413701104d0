// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElsaLio.Core
{
    /// <summary>
    /// Which point of an object its position names.
    /// </summary>
    public enum DrawingOrigin
    {
        Center,
        Top,
        Bottom,
        RightCenter,
        TopLeft
    }

    /// <summary>
    /// A sprite in the world: its texture is drawn into the rectangle given by position, size,
    /// scale and drawing origin, turned by the rotation and tinted by the colour.
    /// </summary>
    public class B2Object
    {
        internal Vector2 _position;
        internal Vector2 _size;
        internal float _scale = 1f;
        internal float _rotation;
        internal float _layer;
        internal Color _color = Color.White;
        internal DrawingOrigin _origin = DrawingOrigin.Center;
        internal bool _visible = true;
        internal Rectangle? _source;
        private List<string> _kinds = new List<string>();

        public string Name { get; set; }
        public Texture2D Texture { get; set; }
        public SpriteEffects SpriteEffects { get; set; }

        public virtual void Load() { }

        public virtual void ExecuteAfterAdditionRoutine() { }

        public virtual void ExecuteAfterRemovalRoutine() { }

        public virtual void SetPosition(Vector2 position)
        {
            _position = position;
        }

        public virtual void SetPosition(float x, float y)
        {
            _position = new Vector2(x, y);
        }

        public virtual void Show()
        {
            _visible = true;
        }

        public virtual void Hide()
        {
            _visible = false;
        }

        public void LoadTexture(string path)
        {
            Texture = B2Engine.Instance.Content.Load<Texture2D>(path);
        }

        public void AddKind(string kind)
        {
            _kinds.Add(kind);
        }

        public void SetSize(float width, float height)
        {
            _size = new Vector2(width, height);
        }

        public void SetSize(Vector2 size)
        {
            _size = size;
        }

        public Vector2 GetSize()
        {
            return _size;
        }

        public Vector2 GetPosition()
        {
            return _position;
        }

        public void SetLayer(float layer)
        {
            _layer = layer;
        }

        public float GetLayer()
        {
            return _layer;
        }

        public void SetColor(Color color)
        {
            _color = color;
        }

        public void SetColor(int r, int g, int b)
        {
            _color = new Color(r, g, b);
        }

        public void SetColor(int r, int g, int b, int a)
        {
            _color = new Color(r, g, b, a);
        }

        public void SetScale(float scale)
        {
            _scale = scale;
        }

        public void SetRotation(float rotation)
        {
            _rotation = rotation;
        }

        public void SetDrawingOrigin(DrawingOrigin origin)
        {
            _origin = origin;
        }

        /// <summary>
        /// The given point of the object's (scaled, unrotated) rectangle.
        /// </summary>
        public Vector2 GetPointCoordinates(DrawingOrigin point)
        {
            return _position + (Fraction(point) - Fraction(_origin)) * _size * _scale;
        }

        internal static Vector2 Fraction(DrawingOrigin origin)
        {
            switch (origin)
            {
                case DrawingOrigin.Top: return new Vector2(0.5f, 0f);
                case DrawingOrigin.Bottom: return new Vector2(0.5f, 1f);
                case DrawingOrigin.RightCenter: return new Vector2(1f, 0.5f);
                case DrawingOrigin.TopLeft: return Vector2.Zero;
                default: return new Vector2(0.5f, 0.5f);
            }
        }

        internal virtual void Draw(SpriteBatch batch)
        {
            if (Texture == null)
                return;

            Vector2 size = _size * _scale;
            Vector2 origin = Fraction(_origin);

            // Missing art: nothing is drawn but a 1-px outline of the object's rectangle.
            if (Texture == B2Engine.Instance.Content.Placeholder)
            {
                if (size.X < 1 || size.Y < 1)
                    return;
                Vector2 anchor = origin * size;
                DrawEdge(batch, anchor, 0, 0, size.X, 1);
                DrawEdge(batch, anchor, 0, size.Y - 1, size.X, 1);
                DrawEdge(batch, anchor, 0, 0, 1, size.Y);
                DrawEdge(batch, anchor, size.X - 1, 0, 1, size.Y);
                return;
            }

            Rectangle source = _source.HasValue ? _source.Value : Texture.Bounds;
            Vector2 sourceSize = new Vector2(source.Width, source.Height);
            batch.Draw(Texture, _position, source, _color, _rotation, origin * sourceSize, size / sourceSize, SpriteEffects, 0);
        }

        /// <summary>
        /// Draws the part (x, y, width, height) of the object's rectangle with the white pixel,
        /// turned with the object about its origin point (anchor).
        /// </summary>
        private void DrawEdge(SpriteBatch batch, Vector2 anchor, float x, float y, float width, float height)
        {
            Vector2 origin = new Vector2((anchor.X - x) / width, (anchor.Y - y) / height);
            batch.Draw(B2Engine.Instance.Content.Placeholder, _position, null, _color, _rotation, origin, new Vector2(width, height), SpriteEffects.None, 0);
        }
    }
}
