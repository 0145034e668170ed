// Stand-in for the game engine's math types (Unity), computed as the engine computes them: a rotation
// turns a vector about Z, then X, then Y, and angles are in degrees.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static float Min(float _a, float _b)
        {
            return Math.Min(_a, _b);
        }

        public static int Min(int _a, int _b)
        {
            return Math.Min(_a, _b);
        }

        public static float Max(float _a, float _b)
        {
            return Math.Max(_a, _b);
        }

        public static int Max(int _a, int _b)
        {
            return Math.Max(_a, _b);
        }

        public static float Pow(float _f, float _p)
        {
            return (float)Math.Pow(_f, _p);
        }

        public static float Abs(float _f)
        {
            return Math.Abs(_f);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0.0f, 0.0f, 0.0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1.0f, 1.0f, 1.0f); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0.0f, 1.0f, 0.0f); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0.0f, 0.0f, 1.0f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public Vector3 normalized
        {
            get { return magnitude > 1e-5f ? this * (1.0f / magnitude) : zero; }
        }

        public static Vector3 Cross(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        }

        public static Vector3 operator -(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        }

        public static Vector3 operator -(Vector3 _a)
        {
            return new Vector3(-_a.x, -_a.y, -_a.z);
        }

        public static Vector3 operator *(Vector3 _a, float _d)
        {
            return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0.0f, 0.0f, 0.0f, 1.0f); }
        }

        /// <summary>
        /// Rotates _z degrees about Z, then _x about X, then _y about Y.
        /// </summary>
        public static Quaternion Euler(float _x, float _y, float _z)
        {
            return AngleAxis(_y, Vector3.up) * AngleAxis(_x, new Vector3(1.0f, 0.0f, 0.0f)) * AngleAxis(_z, Vector3.forward);
        }

        /// <summary>
        /// The angles Euler takes to give this rotation, each in [0, 360).
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                float angleX = (float)Math.Asin(Math.Clamp(2.0f * (w * x - y * z), -1.0f, 1.0f));
                float angleY = (float)Math.Atan2(2.0f * (x * z + w * y), 1.0f - 2.0f * (x * x + y * y));
                float angleZ = (float)Math.Atan2(2.0f * (x * y + w * z), 1.0f - 2.0f * (x * x + z * z));
                return new Vector3(Degrees(angleX), Degrees(angleY), Degrees(angleZ));
            }
        }

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
                _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _rotation, Vector3 _point)
        {
            Vector3 axis = new Vector3(_rotation.x, _rotation.y, _rotation.z);
            Vector3 twice = Vector3.Cross(axis, _point) * 2.0f;
            return _point + twice * _rotation.w + Vector3.Cross(axis, twice);
        }

        /// <summary>
        /// Private here, while Unity exposes AngleAxis publicly.
        /// </summary>
        private static Quaternion AngleAxis(float _degrees, Vector3 _axis)
        {
            float half = _degrees * Mathf.Deg2Rad * 0.5f;
            Vector3 axis = _axis * (float)Math.Sin(half);
            return new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(half));
        }

        private static float Degrees(float _radians)
        {
            float degrees = _radians / Mathf.Deg2Rad;
            return degrees < 0.0f ? degrees + 360.0f : degrees;
        }
    }

    /// <summary>
    /// Exactly the fields r, g, b and a, so that a caller may assign them one by one.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static Color black
        {
            get { return new Color(0.0f, 0.0f, 0.0f, 1.0f); }
        }

        public static Color white
        {
            get { return new Color(1.0f, 1.0f, 1.0f, 1.0f); }
        }

        public static Color operator *(Color _colour, float _f)
        {
            return new Color(_colour.r * _f, _colour.g * _f, _colour.b * _f, _colour.a * _f);
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float _x, float _y, float _width, float _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }

        public Vector2 center
        {
            get { return new Vector2(x + width * 0.5f, y + height * 0.5f); }
        }

        public bool Contains(Vector2 _point)
        {
            return _point.x >= x && _point.x < x + width && _point.y >= y && _point.y < y + height;
        }
    }

    /// <summary>
    /// An affine transform: three scaled axis columns and a translation.
    /// </summary>
    public struct Matrix4x4
    {
        /// <summary>
        /// Only the affine part is held here; Unity's Matrix4x4 keeps all sixteen elements,
        /// including the bottom row that projections use.
        /// </summary>
        private Vector3 m_column0;
        private Vector3 m_column1;
        private Vector3 m_column2;
        private Vector3 m_translation;

        public static Matrix4x4 identity
        {
            get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); }
        }

        public static Matrix4x4 TRS(Vector3 _position, Quaternion _rotation, Vector3 _scale)
        {
            Matrix4x4 matrix = new Matrix4x4();
            matrix.m_column0 = _rotation * new Vector3(_scale.x, 0.0f, 0.0f);
            matrix.m_column1 = _rotation * new Vector3(0.0f, _scale.y, 0.0f);
            matrix.m_column2 = _rotation * new Vector3(0.0f, 0.0f, _scale.z);
            matrix.m_translation = _position;
            return matrix;
        }

        public Vector3 MultiplyPoint3x4(Vector3 _point)
        {
            return m_column0 * _point.x + m_column1 * _point.y + m_column2 * _point.z + m_translation;
        }
    }
}
