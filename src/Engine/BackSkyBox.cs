/*
 * Draws a cube around the camera as a background, textured from one image. buildGL uploads the
 * cube's positions, texture coordinates, per-vertex colours and indices into GL buffers once. Each
 * frame, setTransform loads the VirTex material with a view-projection that keeps only the
 * camera's rotation, setTexture binds the image to unit 0, and renderGL draws the 36 indices with
 * depth writes off so that anything drawn afterwards covers the box. All three per-frame methods
 * return early while the texture is still loading, so nothing is drawn until it has loaded.
 */
using System;

using OpenTK;

using Engine;

namespace Engine
{
    public class BackSkyBox : RenderObject
    {
        // simple cube
        
        private static readonly float[] c_vertices = {
	        -1,-1, 1,  1,-1, 1,  1, 1, 1, -1, 1, 1,
	        -1,-1,-1, -1, 1,-1,  1, 1,-1,  1,-1,-1,
	        -1, 1,-1, -1, 1, 1,  1, 1, 1,  1, 1,-1,
	        -1,-1,-1,  1,-1,-1,  1,-1, 1, -1,-1, 1,
	         1,-1,-1,  1, 1,-1,  1, 1, 1,  1,-1, 1,
	        -1,-1,-1, -1,-1, 1, -1, 1, 1, -1, 1,-1};

        /// <summary>
        /// Four (u, v) pairs per face, in the same face order as the positions, 24 pairs in all; u
        /// falls on quarters and v on halves of the image, so each face samples one tile of a 4 by
        /// 2 grid in the single back texture.
        /// </summary>
        private static readonly float[] c_textureCoords = {
            0.00f, 1f,
	        0.250f, 1f,
            0.250f,     0.50390625f, 
            0.00f, 0.50390625f,

	        0.750f, 1f, 
	        0.750f, 0.500f,

            0.500f, 0.500f,
            0.500f, 1f,

	        0.7480469f, 0.500f,
	        0.7480469f, 0.0000f,

	        0.5019531f, 0.0000f,
            0.5019531f, 0.500f,

	        0.00f, 0.500f,
	        0.250f, 0.500f,
            0.250f, 0.0000f, 
	        0.00f, 0.0000f,

	        0.500f, 1f, 
	        0.500f, 0.50390625f, 
            0.250f, 0.50390625f, 
            0.250f, 1f,

	        0.750f, 1f,
	        1f, 1f,
            1f, 0.50390625f,  
            0.750f, 0.500f};

        /// <summary>
        /// Each face's vertices 4k..4k+3 form the triangles (4k, 4k+2, 4k+1) and (4k, 4k+3, 4k+2);
        /// for the top face, k = 2, this gives 8,10,9 and 8,11,10.
        /// </summary>
        private static readonly ushort[] c_indices = {
            0,  2,  1,      0,  3,  2,
            4,  6,  5,      4,  7,  6,
            8, 10,  9,      8, 11, 10,
            12, 14, 13,     12, 15, 14,
            16, 18, 17,     16, 19, 18,
            20, 22, 21,     20, 23, 22};

        /// <summary>
        /// Looked up by name in the constructor; its m_loaded flag gates every per-frame method.
        /// </summary>
        Texture m_backTexture;
	    bool m_hasTexture;
	    /// <summary>
	    /// White, written into every vertex slot of the colour buffer by buildGL.
	    /// </summary>
	    Col4 m_color;

        int m_positionBuffer;
        int m_textureCoordBuffer;
        int m_colorBuffer;
        int m_indexBuffer;

	    /// <summary>
	    /// Eng.m_renderMgr must already be set, since the texture is fetched through its texture
	    /// manager.
	    /// </summary>
	    public BackSkyBox(string backTexture, bool hasBottom) : base() 
        {
            m_backTexture = Eng.m_renderMgr.m_textureMgr.get(backTexture);
            m_color = Col4.White;
            m_hasTexture = true;

        } // constructor

        public override void buildGL()
        {
            // build vertex positions
            OpenTK.Graphics.ES30.GL.GenBuffers(1, out m_positionBuffer);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, m_positionBuffer);
            OpenTK.Graphics.ES30.GL.BufferData(
                OpenTK.Graphics.ES30.All.ArrayBuffer,
                (IntPtr)(c_vertices.Length * sizeof(float)),
                c_vertices,
                OpenTK.Graphics.ES30.All.StaticDraw);
            // Unbinding after each upload leaves no array buffer bound for the next GL call.
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, 0);

            // build texture coords
            OpenTK.Graphics.ES30.GL.GenBuffers(1, out m_textureCoordBuffer);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, m_textureCoordBuffer);
            OpenTK.Graphics.ES30.GL.BufferData(
                OpenTK.Graphics.ES30.All.ArrayBuffer,
                (IntPtr) (c_textureCoords.Length * sizeof(float)),
                c_textureCoords,
                OpenTK.Graphics.ES30.All.StaticDraw);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, 0);

            // build vertice colors into arrays
            float[] colors = new float[96];
            // 24 vertices times RGBA gives 96 floats; the loop steps 4 at a time and writes the
            // same colour into each vertex slot.
            for (int i = 0; i < 96; i += 4)
            {
                colors[i] = m_color.R;
                colors[i + 1] = m_color.G;
                colors[i + 2] = m_color.B;
                colors[i + 3] = m_color.A;
            }
            OpenTK.Graphics.ES30.GL.GenBuffers(1, out m_colorBuffer);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, m_colorBuffer);
            OpenTK.Graphics.ES30.GL.BufferData(
                OpenTK.Graphics.ES30.All.ArrayBuffer,
                (IntPtr) (colors.Length * sizeof(float)),
                colors,
                OpenTK.Graphics.ES30.All.StaticDraw);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, 0);

            // build index list
            OpenTK.Graphics.ES30.GL.GenBuffers(1, out m_indexBuffer);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ElementArrayBuffer, m_indexBuffer);
            // Sized as 36 indices times 2 bytes, or 72 bytes; the buffer is unbound right after,
            // so renderGL binds it again before drawing.
            OpenTK.Graphics.ES30.GL.BufferData(
                OpenTK.Graphics.ES30.All.ElementArrayBuffer, 
                (IntPtr)(c_indices.Length * sizeof(ushort)), 
                c_indices, 
                OpenTK.Graphics.ES30.All.StaticDraw);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ElementArrayBuffer, 0);

        } // Init_GL
 
        public override void setTransform(Mat4 worldMatrix, RenderPane rp)
        {
            base.setTransform(worldMatrix, rp);
            // While the texture is loading, the shader setup is skipped; renderGL tests the same
            // condition, so the box is neither set up nor drawn until the texture has loaded.
            if (m_hasTexture && !m_backTexture.m_loaded)
            {
                return;
            }
            VirTexMaterial vtm = (VirTexMaterial)Eng.m_renderMgr.m_shaderMgr.m_virTexMaterial.UseShader();
            vtm.uUseTextures.set(m_hasTexture);

            // What's going on is a short-circuit of the model view matrix.  Camera is set at the origin so that all the depth
            // calculations while drawing the background appear to be infinitely distantant; effectively no depths at all
            // since we're only displaying it.  Also, whatever the viewport distance is, it doesn't matter since there is
            // not object to compare to.
            float scale = 0f;

            Mat4 tempMatrix = Eng.m_renderMgr.getCamera(null).m_cameraMatrix;
            // M41..M43 form the translation row of an OpenTK Matrix4; multiplying them by zero
            // leaves only the camera's rotation, so the box stays centred on the eye however the
            // camera moves.
            tempMatrix.m.M41 *= scale;
            tempMatrix.m.M42 *= scale;
            tempMatrix.m.M43 *= scale;
            Mat4 projectionMatrix = new Mat4();
            // Near 0.1 and far 2.0 bracket the cube: face centres lie 1 unit from the eye and
            // corners about 1.73 (the square root of 3), so no face is clipped. The worldMatrix
            // argument plays no part in this product.
            Matrix4.CreatePerspectiveFieldOfView(mut.degToRad(45.0f), Eng.m_renderMgr.getCamera(null).m_aspect, 0.1f, 2.0f, out projectionMatrix.m);
            Mat4 worldViewProjectionMatrix;
            projectionMatrix.multiply(ref tempMatrix, out worldViewProjectionMatrix);
            vtm.uWorldViewProjectionMatrix.set(ref worldViewProjectionMatrix);

        } // setTransform

        public override void setTexture()
        {
            base.setTexture();
            if (!m_hasTexture)
            {
                return;
            }

            if (m_hasTexture && !m_backTexture.m_loaded)
            {
                return;
            }
            ((VirTexMaterial)Eng.m_renderMgr.m_shaderMgr.m_virTexMaterial.UseShader()).uUseTextures.set(m_hasTexture);
            OpenTK.Graphics.ES30.GL.ActiveTexture(OpenTK.Graphics.ES30.TextureUnit.Texture0);
            // Binds to unit 0, which is made active on the line above, so renderGL's draw samples
            // this image.
            OpenTK.Graphics.ES30.GL.BindTexture(OpenTK.Graphics.ES30.TextureTarget.Texture2D, m_backTexture.m_id);

        } // setTexture

        public override void renderGL(RenderPane rp)
        {
            base.renderGL(rp);
            if (m_hasTexture && !m_backTexture.m_loaded)
            {
                return;
            } 

            // the sky box shouldn't have depth relative to the camera.
            OpenTK.Graphics.ES30.GL.DepthMask(false);

            // kill backface culling
            OpenTK.Graphics.ES30.GL.Disable(OpenTK.Graphics.ES30.EnableCap.CullFace);

            // assignments after aVertexPosition.use()
            VirTexMaterial vtm = (VirTexMaterial) Eng.m_renderMgr.m_shaderMgr.m_virTexMaterial.UseShader();
            
            // These are the buffer ids that buildGL created, so buildGL must have run before the
            // first renderGL.
            vtm.aVertexPosition.set(m_positionBuffer);
            vtm.aVertexColor.set(m_colorBuffer);
            vtm.aTextureCoord.set(m_textureCoordBuffer);

            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ElementArrayBuffer, m_indexBuffer);
            // Draws 12 triangles; because depth writes are off, the box leaves the depth buffer
            // untouched and later geometry draws over it regardless of distance.
            OpenTK.Graphics.ES30.GL.DrawElements(OpenTK.Graphics.ES30.PrimitiveType.Triangles, c_indices.Length, OpenTK.Graphics.ES30.DrawElementsType.UnsignedShort,(IntPtr) 0);

            // Depth writes are restored for the objects drawn next; back-face culling, turned off
            // above, is still off when this method returns.
            OpenTK.Graphics.ES30.GL.DepthMask(true);
        } // render


    } // BackSkyBox
}
