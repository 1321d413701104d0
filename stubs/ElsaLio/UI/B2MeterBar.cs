// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using Microsoft.Xna.Framework;
using ElsaLio.Core;

namespace ElsaLio.UI
{
    /// <summary>
    /// A bar holding a measure within an interval. Its indicator sits at MinMeasurePosition for
    /// the lowest measure and MaxMeasurePosition for the highest (both taken from the middle of
    /// the bar's left edge) and follows the measure; it joins, leaves, shows and hides with the bar.
    /// </summary>
    public class B2MeterBar : B2Object
    {
        private B2Object _indicator;
        private float _min = 0f;
        private float _max = 1f;
        private float _measure;

        public static B2MeterBar CreateWithMeasurementIndicator(B2Object indicator)
        {
            B2MeterBar bar = new B2MeterBar();
            bar._indicator = indicator;
            return bar;
        }

        public Vector2 MinMeasurePosition { get; set; }
        public Vector2 MaxMeasurePosition { get; set; }

        public float Measure
        {
            get { return _measure; }
        }

        public void SetMeasurementInterval(float min, float max)
        {
            _min = min;
            _max = max;
            SetMeasure(_measure);
        }

        public void SetMeasure(float measure)
        {
            _measure = MathHelper.Clamp(measure, _min, _max);
            PlaceIndicator();
        }

        public void IncreaseMeasure(float amount)
        {
            SetMeasure(_measure + amount);
        }

        public void DecreaseMeasure(float amount)
        {
            SetMeasure(_measure - amount);
        }

        public override void SetPosition(Vector2 position)
        {
            base.SetPosition(position);
            PlaceIndicator();
        }

        public override void SetPosition(float x, float y)
        {
            base.SetPosition(x, y);
            PlaceIndicator();
        }

        public override void Show()
        {
            _indicator.Show();
            base.Show();
        }

        public override void Hide()
        {
            _indicator.Hide();
            base.Hide();
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_indicator);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_indicator);
            base.ExecuteAfterRemovalRoutine();
        }

        private void PlaceIndicator()
        {
            float amount = _max > _min ? (_measure - _min) / (_max - _min) : 0f;
            Vector2 leftMiddle = GetPointCoordinates(DrawingOrigin.TopLeft) + new Vector2(0, _size.Y * _scale / 2);
            _indicator.SetPosition(leftMiddle + Vector2.Lerp(MinMeasurePosition, MaxMeasurePosition, amount));
        }
    }
}
