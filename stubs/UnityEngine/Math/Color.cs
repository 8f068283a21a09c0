// Engine stand-in (UnityEngine): colors (Color in floats 0..1, Color32 in bytes).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// An RGBA color with float channels, nominally 0..1. == is approximate, as Unity compares
    /// colors through Vector4 ==.
    /// </summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>An opaque color (a = 1).</summary>
        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = 1.0F;
        }

        public static Color red
        {
            get { return new Color(1F, 0F, 0F, 1F); }
        }

        public static Color green
        {
            get { return new Color(0F, 1F, 0F, 1F); }
        }

        public static Color blue
        {
            get { return new Color(0F, 0F, 1F, 1F); }
        }

        public static Color white
        {
            get { return new Color(1F, 1F, 1F, 1F); }
        }

        public static Color black
        {
            get { return new Color(0F, 0F, 0F, 1F); }
        }

        /// <summary>Unity's yellow, which is not pure (1, 1, 0).</summary>
        public static Color yellow
        {
            get { return new Color(1F, 235F / 255F, 4F / 255F, 1F); }
        }

        public static Color cyan
        {
            get { return new Color(0F, 1F, 1F, 1F); }
        }

        public static Color magenta
        {
            get { return new Color(1F, 0F, 1F, 1F); }
        }

        public static Color gray
        {
            get { return new Color(.5F, .5F, .5F, 1F); }
        }

        public static Color grey
        {
            get { return new Color(.5F, .5F, .5F, 1F); }
        }

        public static Color clear
        {
            get { return new Color(0F, 0F, 0F, 0F); }
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static Color operator +(Color a, Color b)
        {
            return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        }

        public static Color operator -(Color a, Color b)
        {
            return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
        }

        public static Color operator *(Color a, Color b)
        {
            return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        }

        public static Color operator *(Color a, float b)
        {
            return new Color(a.r * b, a.g * b, a.b * b, a.a * b);
        }

        public static Color operator *(float b, Color a)
        {
            return new Color(a.r * b, a.g * b, a.b * b, a.a * b);
        }

        public static Color operator /(Color a, float b)
        {
            return new Color(a.r / b, a.g / b, a.b / b, a.a / b);
        }

        public static bool operator ==(Color lhs, Color rhs)
        {
            return (Vector4)lhs == (Vector4)rhs;
        }

        public static bool operator !=(Color lhs, Color rhs)
        {
            return !(lhs == rhs);
        }

        public static implicit operator Vector4(Color c)
        {
            return new Vector4(c.r, c.g, c.b, c.a);
        }

        public static implicit operator Color(Vector4 v)
        {
            return new Color(v.x, v.y, v.z, v.w);
        }

        public override bool Equals(object other)
        {
            if (!(other is Color))
            {
                return false;
            }
            return Equals((Color)other);
        }

        public bool Equals(Color other)
        {
            return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        }

        public override int GetHashCode()
        {
            return ((Vector4)this).GetHashCode();
        }

        public override string ToString()
        {
            return ToString("F3");
        }

        public string ToString(string format)
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})",
                r.ToString(format, CultureInfo.InvariantCulture),
                g.ToString(format, CultureInfo.InvariantCulture),
                b.ToString(format, CultureInfo.InvariantCulture),
                a.ToString(format, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>An RGBA color with byte channels 0..255; converts implicitly to and from Color.</summary>
    [Serializable]
    public struct Color32 : IEquatable<Color32>
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>Each channel clamped to 0..1, scaled to 0..255 and rounded.</summary>
        public static implicit operator Color32(Color c)
        {
            return new Color32(
                (byte)Math.Round(Mathf.Clamp01(c.r) * 255f),
                (byte)Math.Round(Mathf.Clamp01(c.g) * 255f),
                (byte)Math.Round(Mathf.Clamp01(c.b) * 255f),
                (byte)Math.Round(Mathf.Clamp01(c.a) * 255f));
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public override bool Equals(object other)
        {
            if (!(other is Color32))
            {
                return false;
            }
            return Equals((Color32)other);
        }

        public bool Equals(Color32 other)
        {
            return r == other.r && g == other.g && b == other.b && a == other.a;
        }

        public override int GetHashCode()
        {
            return r | (g << 8) | (b << 16) | (a << 24);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }
}
