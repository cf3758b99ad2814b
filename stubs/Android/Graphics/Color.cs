// Stand-in for Mono.Android's Android.Graphics.Color: an ARGB colour.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        public static readonly Color White = new Color(255, 255, 255);
        public static readonly Color Black = new Color(0, 0, 0);

        readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        public Color(int r, int g, int b, int a)
        {
            _argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff);
        }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public int ToArgb() => _argb;

        /// <summary>"#RRGGBB" or "#AARRGGBB".</summary>
        public static Color ParseColor(string colorString)
        {
            // Android also takes colour names such as red or gray and needs the leading #. Here
            // the # may be left out, and anything that isn't six or eight hex digits throws
            // ArgumentException.
            var hex = colorString?.Trim().TrimStart('#');
            uint value;
            if (hex == null || (hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                throw new ArgumentException("Unknown color: " + colorString);
            if (hex.Length == 6)
                value |= 0xff000000;
            return new Color(unchecked((int)value));
        }

        public bool Equals(Color other) => _argb == other._argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => _argb;
        public static bool operator ==(Color a, Color b) => a._argb == b._argb;
        public static bool operator !=(Color a, Color b) => a._argb != b._argb;
        public override string ToString() => "#" + _argb.ToString("X8", CultureInfo.InvariantCulture);
    }
}
