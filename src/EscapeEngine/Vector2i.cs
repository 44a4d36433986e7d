/*
 * An integer 2D vector, stored in XML as x and y attributes. Equality compares both components,
 * and GetHashCode agrees with it.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace EscapeEngine.Math
{
    /// <summary>
    /// Whole-number position of a gameplay object; a Vector3 converts to it by truncation.
    /// </summary>
    [Serializable]
    public struct Vector2i
    {
        [XmlAttribute("x")]
        public int x;
        [XmlAttribute("y")]
        public int y;

        public Vector2i(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public float Magnitude
        {
            // The squares are summed as int before the float square root; for example, (3, 4)
            // gives 5.
            get { return MathF.Sqrt(x * x + y * y); }
        }

        public static implicit operator Vector2i(Vector3 v)
        {
            // The cast truncates toward zero and drops z, so (1.9, -1.9, 5) becomes (1, -1).
            return new Vector2i((int)v.x, (int)v.y);
        }

        public static Vector2i operator -(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.x - b.x, a.y - b.y);
        }

        public static bool operator ==(Vector2i a, Vector2i b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Vector2i a, Vector2i b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2i && this == (Vector2i)obj;
        }

        public override int GetHashCode()
        {
            // Multiplying x by 397 keeps (1, 2) and (2, 1) apart, giving 399 and 795.
            return x * 397 ^ y;
        }
    }
}
