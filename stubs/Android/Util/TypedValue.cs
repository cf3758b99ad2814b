// Stand-in for Mono.Android's Android.Util.TypedValue and DisplayMetrics: the screen's size and
// density (settable by the host) and unit conversion.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 720;

        public int HeightPixels { get; set; } = 1280;

        /// <summary>Pixels per density-independent pixel.</summary>
        public float Density { get; set; } = 2f;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                default: return value;
            }
        }
    }
}
