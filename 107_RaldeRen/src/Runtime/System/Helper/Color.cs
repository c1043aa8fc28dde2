/*
 * Holds an immutable ARGB colour with value equality and turns the server's packed integer colours
 * into it. Equals compares all four channels, and GetHashCode packs the same four bytes into one
 * int, so equal colours always hash alike.
 */
using System;

namespace RaldeRen.Runtime.System.Helper
{
    /// <summary>
    /// An ARGB colour of an alarm state; ToString gives "#AARRGGBB".
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public Color(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        /// <summary>
        /// Alpha is fixed at 255, so every colour built here, including those from ToColor, is
        /// opaque.
        /// </summary>
        public static Color FromRgb(byte r, byte g, byte b) => new Color(255, r, g, b);

        public bool Equals(Color other) => A == other.A && R == other.R && G == other.G && B == other.B;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => (A << 24) | (R << 16) | (G << 8) | B;

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public static class Colors
    {
        public static Color Black => Color.FromRgb(0, 0, 0);
        public static Color White => Color.FromRgb(255, 255, 255);
        public static Color Red => Color.FromRgb(255, 0, 0);
    }

    public static class ColorExtensions
    {
        /// <summary>
        /// The server sends colours as Win32 COLORREF values (0x00BBGGRR).
        /// </summary>
        public static Color ToColor(this int colorRef)
        {
            // The low byte is red and the third byte blue, the reverse of the ARGB order; e.g.
            // 0x0000FF gives Color(255, 255, 0, 0), shown as "#FFFF0000", and the top byte is
            // ignored.
            return Color.FromRgb((byte)(colorRef & 0xFF), (byte)((colorRef >> 8) & 0xFF), (byte)((colorRef >> 16) & 0xFF));
        }
    }
}
