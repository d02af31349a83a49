/*
 * Small value types for the engine's geometry and colour, most wrapping an OpenTK vector or matrix
 * in a public field, plus float helpers in mut. Each Mat4 method combines a new transform with the
 * stored one. Mat3 is built from part of a Mat4, and Rect's hit test goes through mut.inRect with
 * half-open ranges.
 */
using System;
using OpenTK;

namespace Engine
{
    public struct Vec2
    {
        public Vector2 v;

        public Vec2(float x, float y)
        {
            v = new Vector2(x, y);
        }
    } // Vec2

    public struct Vec3
    {
        public Vector3 v;

        public static Vec3 Zero { get { return new Vec3(0, 0, 0); } }
        public static Vec3 Up { get { return new Vec3(0, 1, 0); } }

        public Vec3(float x, float y, float z)
        {
            v = new Vector3(x, y, z);
        }
    } // Vec3

    /// <summary>
    /// Euler facing in radians: pitch about x, yaw about y and roll about z.
    /// </summary>
    public struct Eul3
    {
        public Vector3 v;

        /// <summary>
        /// The default struct value, so all three angles are zero.
        /// </summary>
        public static Eul3 Zero { get { return new Eul3(); } }
    } // Eul3

    public struct Col3
    {
        public float R, G, B;

        public Col3(float r, float g, float b)
        {
            R = r;
            G = g;
            B = b;
        }
    } // Col3

    public struct Col4
    {
        public float R, G, B, A;

        public static readonly Col4 White = new Col4(1, 1, 1, 1);
        public static readonly Col4 Black = new Col4(0, 0, 0, 1);
        public static readonly Col4 Gray = new Col4(0.5f, 0.5f, 0.5f, 1);
        public static readonly Col4 DarkGray = new Col4(0.25f, 0.25f, 0.25f, 1);
        public static readonly Col4 DarkBlue = new Col4(0, 0, 0.35f, 1);
        public static readonly Col4 BrightBlue = new Col4(0.2f, 0.6f, 1, 1);
        // No colour: a negative alpha, which valid() rejects
        public static readonly Col4 Null = new Col4(0, 0, 0, -1);

        public Col4(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public bool valid()
        {
            return A >= 0;
        }
    } // Col4

    /// <summary>
    /// The operations compose in GL's column-vector terms, a.multiply(b) being a·b, which in
    /// OpenTK's row-vector storage is b.m * a.m.
    /// </summary>
    public struct Mat4
    {
        public Matrix4 m;

        public static Mat4 Identity { get { return new Mat4 { m = Matrix4.Identity }; } }

        public void translate(Vec3 pos)
        {
            // Putting the new matrix on the left in OpenTK's storage makes it act on a point
            // before the existing transform. Example: Identity, then translate((1,0,0)), then
            // uniformScale(2) sends the point (1,0,0) to (2,0,0) by the scale and then to (3,0,0)
            // by the translation.
            m = Matrix4.CreateTranslation(pos.v) * m;
        }

        public void rotateEuler(Eul3 facing)
        {
            // A point is turned first by roll about z, then by pitch about x, then by yaw about y,
            // all before the existing transform acts.
            m = Matrix4.CreateRotationZ(facing.v.Z) * Matrix4.CreateRotationX(facing.v.X) * Matrix4.CreateRotationY(facing.v.Y) * m;
        }

        public void uniformScale(float scale)
        {
            m = Matrix4.CreateScale(scale) * m;
        }

        public void multiply(ref Mat4 b)
        {
            // Replaces this matrix with this·b, so b acts on points first.
            m = b.m * m;
        }

        public void multiply(ref Mat4 b, out Mat4 result)
        {
            // The same product as the one-argument form, written to result while this matrix keeps
            // its value.
            result.m = b.m * m;
        }
    } // Mat4

    public struct Mat3
    {
        public Matrix3 m;

        public Mat3(Mat4 m4)
        {
            // Keeps the upper-left 3×3 of the 4×4, its rotation and scale, and drops the
            // translation.
            m = new Matrix3(m4.m);
        }
    } // Mat3

    public struct Rect
    {
        public int x, y, w, h;

        /// <summary>
        /// One past the right edge, so a point on it lies outside the rect under inRect.
        /// </summary>
        public int ex { get { return x + w; } }
        public int ey { get { return y + h; } }

        public Rect(int _x, int _y, int _w, int _h)
        {
            x = _x;
            y = _y;
            w = _w;
            h = _h;
        }

        /// <summary>
        /// The casts truncate toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
        /// </summary>
        public Rect(float fx, float fy, float fw, float fh) : this((int)fx, (int)fy, (int)fw, (int)fh)
        {
        }

        public void set(int _x, int _y, int _w, int _h)
        {
            x = _x;
            y = _y;
            w = _w;
            h = _h;
        }

        public Rect inset(int n)
        {
            // Example: (0,0,10,10).inset(2) is (2,2,6,6). An n over half the size gives a negative
            // width or height, and no point lies inside that.
            return new Rect(x + n, y + n, w - n * 2, h - n * 2);
        }

        public bool inRect(int mx, int my)
        {
            return mut.inRect(mx, my, x, y, w, h);
        }
    } // Rect

    // math utilities
    public static class mut
    {
        public const float PI = (float)Math.PI;

        public static float sin(float a) { return (float)Math.Sin(a); }
        public static float cos(float a) { return (float)Math.Cos(a); }
        public static float sqrt(float a) { return (float)Math.Sqrt(a); }
        public static float lerp(float a, float b, float t) { return a + (b - a) * t; }
        /// <summary>
        /// Example: 180 gives PI.
        /// </summary>
        public static float degToRad(float deg) { return deg * PI / 180.0f; }

        public static bool inRect(int mx, int my, int x, int y, int w, int h)
        {
            // Both axes are half-open: a 10×10 rect at the origin contains (9,9) but not (10,10).
            return mx >= x && mx < x + w && my >= y && my < y + h;
        }
    } // mut
} // namespace
