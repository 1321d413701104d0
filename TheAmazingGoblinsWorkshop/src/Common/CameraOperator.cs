/*
 * Wraps a camera in a B2Object so that setting this object's position, by vector or by
 * coordinates, moves the camera first and then the object itself.
 */
using ElsaLio.Core;
using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.Common
{
    public class CameraOperator : B2Object
    {
        private B2Camera _camera;

        public CameraOperator(B2Camera camera)
        {
            _camera = camera;
        }

        public override void SetPosition(Vector2 position)
        {
            _camera.SetPosition(position);
            base.SetPosition(position);
        }

        public override void SetPosition(float x, float y)
        {
            _camera.SetPosition(x, y);
            base.SetPosition(x, y);
        }
    }
}
