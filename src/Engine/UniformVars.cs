/*
 * Typed wrappers for shader uniforms: each class is built from a shader and a uniform name, and
 * its set method first runs the shared base set, then uploads one value with the matching
 * GL.Uniform call at the stored location m_uniformLoc. GL uniform calls write into whichever
 * program is in use when they run, not into the program the location was queried from.
 */
using OpenTK.Graphics.ES30;

namespace Engine
{
    public class UniformVarBool : UniformVarBase
    {
        public UniformVarBool(Shader sh, string uniformName) : base(sh, uniformName) { }
        public void set(bool v)
        {
            base.set();
            // GLSL bool uniforms are written through the integer form of the call, so true becomes
            // 1 and false becomes 0.
            GL.Uniform1(m_uniformLoc, v ? 1 : 0);
        }
    }

    public class UniformVarInt : UniformVarBase
    {
        public UniformVarInt(Shader sh, string uniformName) : base(sh, uniformName) { }
        public void set(int v)
        {
            base.set();
            GL.Uniform1(m_uniformLoc, v);
        }
    }

    public class UniformVarFloat : UniformVarBase
    {
        public UniformVarFloat(Shader sh, string uniformName) : base(sh, uniformName) { }
        public void set(float v)
        {
            base.set();
            GL.Uniform1(m_uniformLoc, v);
        }
    }

    public class UniformVarVec2 : UniformVarBase
    {
        public UniformVarVec2(Shader sh, string uniformName) : base(sh, uniformName) { }
        public void set(ref Vec2 v)
        {
            base.set();
            // Only the X and Y components of the wrapped v.v are sent, as two floats.
            GL.Uniform2(m_uniformLoc, v.v.X, v.v.Y);
        }
    }

    public class UniformVarVec3 : UniformVarBase
    {
        public UniformVarVec3(Shader sh, string uniformName) : base(sh, uniformName) { }
        public void set(ref Vec3 v)
        {
            base.set();
            GL.Uniform3(m_uniformLoc, v.v.X, v.v.Y, v.v.Z);
        }
    }

    public class UniformVarCol3 : UniformVarBase
    {
        public UniformVarCol3(Shader sh, string uniformName) : base(sh, uniformName) { }
        public void set(ref Col3 v)
        {
            base.set();
            // Sends the R, G and B channels as three floats, matching a three-component uniform.
            GL.Uniform3(m_uniformLoc, v.R, v.G, v.B);
        }
    }

    public class UniformVarCol4 : UniformVarBase
    {
        public UniformVarCol4(Shader sh, string uniformName) : base(sh, uniformName) { }
        public void set(ref Col4 v)
        {
            base.set();
            // Alpha goes in as the fourth component, after R, G and B.
            GL.Uniform4(m_uniformLoc, v.R, v.G, v.B, v.A);
        }
    }

    public class UniformVarMat3 : UniformVarBase
    {
        public UniformVarMat3(Shader sh, string uniformName) : base(sh, uniformName) { }
        public void set(ref Mat3 v)
        {
            base.set();
            // Passing false for transpose makes GL read v.m in column-major order, so the matrix
            // must already be stored in that layout.
            GL.UniformMatrix3(m_uniformLoc, false, ref v.m);
        }
    }

    public class UniformVarMat4 : UniformVarBase
    {
        public UniformVarMat4(Shader sh, string uniformName) : base(sh, uniformName) { }
        public void set(ref Mat4 v)
        {
            base.set();
            // As with the 3x3 case, false for transpose means v.m is read column by column, all
            // sixteen floats in one call.
            GL.UniformMatrix4(m_uniformLoc, false, ref v.m);
        }
    }
}
