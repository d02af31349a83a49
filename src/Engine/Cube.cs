/*
 * Draws a cube spanning -1 to 1 on each axis, either flat-coloured or textured, through the base
 * material. Whether a texture name is given decides between the two. buildGL uploads positions,
 * per-face normals, texture coordinates, a colour per vertex and the indices. Each frame,
 * setTransform composes the world matrix from the parent matrix and the object's position, facing
 * and scale, then sends it with its normal and world-view-projection forms; setTexture binds any
 * texture and renderGL draws the 36 indices. A textured cube is skipped until its texture has
 * loaded.
 */
using System;

using OpenTK;

namespace Engine
{
    public class Cube : RenderObject
    {
        private static readonly float[] c_vertices = {
            -1,-1, 1,  1,-1, 1,  1, 1, 1, -1, 1, 1,
            -1,-1,-1, -1, 1,-1,  1, 1,-1,  1,-1,-1,
            -1, 1,-1, -1, 1, 1,  1, 1, 1,  1, 1,-1,
            -1,-1,-1,  1,-1,-1,  1,-1, 1, -1,-1, 1,
             1,-1,-1,  1, 1,-1,  1, 1, 1,  1,-1, 1,
            -1,-1,-1, -1,-1, 1, -1, 1, 1, -1, 1,-1};

        /// <summary>
        /// Each face's outward normal is repeated for all four of its vertices, so lighting is flat
        /// per face. Faces run in c_vertices order: +z, -z, +y, -y, +x, -x.
        /// </summary>
        private static readonly float[] c_vertexNormals = {
            0,0,1,  0,0,1,  0,0,1,  0,0,1,
            0,0,-1, 0,0,-1, 0,0,-1, 0,0,-1,
            0,1,0,  0,1,0,  0,1,0,  0,1,0,
            0,-1,0, 0,-1,0, 0,-1,0, 0,-1,0,
            1,0,0,  1,0,0,  1,0,0,  1,0,0,
            -1,0,0, -1,0,0, -1,0,0, -1,0,0};

        /// <summary>
        /// Each face maps its four vertices onto the corners of the whole 0..1 texture, so every
        /// face shows the full image, with the orientation differing from face to face.
        /// </summary>
        private static readonly float[] c_textureCoords = {
            0,0,  1,0,  1,1,  0,1, 
            1,0,  1,1,  0,1,  0,0,
            0,1,  0,0,  1,0,  1,1,
            1,1,  0,1,  0,0,  1,0,
            1,0,  1,1,  0,1,  0,0,
            0,0,  1,0,  1,1,  0,1};

        /// <summary>
        /// Two triangles per face from vertices 4k..4k+3, 36 indices in total, which is the count
        /// renderGL passes to DrawElements.
        /// </summary>
        private static readonly ushort[] c_indices = {
            0,  2,  1,      0,  3,  2,
            4,  6,  5,      4,  7,  6,
            8, 10,  9,      8, 11, 10,
            12, 14, 13,     12, 15, 14,
            16, 18, 17,     16, 19, 18,
            20, 22, 21,     20, 23, 22};

        // Rendering variables
	    bool m_hasTexture;
	    /// <summary>
	    /// Stays null when no texture name is given; every use first tests m_hasTexture, and
	    /// &amp;&amp; short-circuits, so the null is not dereferenced.
	    /// </summary>
	    Texture m_texture;
	    Col4  m_color;

        int m_positionBuffer;
        int m_normalBuffer;
        int m_textureCoordBuffer;
        int m_colorBuffer;
        int m_indexBuffer;

	    /// <summary>
	    /// A null textureName gives a colour-only cube; any other name is looked up at once through
	    /// Eng.m_renderMgr.
	    /// </summary>
	    public Cube(Col4 col, string textureName)
        {
	        if (textureName == null)
		        m_hasTexture = false;
	        else
            {
		        m_hasTexture = true;
                m_texture = Eng.m_renderMgr.m_textureMgr.get(textureName);
            }
	        m_color = col;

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
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, 0);

            // build vertex normals array
            OpenTK.Graphics.ES30.GL.GenBuffers(1, out m_normalBuffer);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, m_normalBuffer);
            OpenTK.Graphics.ES30.GL.BufferData(
                OpenTK.Graphics.ES30.All.ArrayBuffer,
                (IntPtr)(c_vertexNormals.Length * sizeof(float)),
                c_vertexNormals,
                OpenTK.Graphics.ES30.All.StaticDraw);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, 0);

            // build texture coords
            OpenTK.Graphics.ES30.GL.GenBuffers(1, out m_textureCoordBuffer);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, m_textureCoordBuffer);
            OpenTK.Graphics.ES30.GL.BufferData(
                OpenTK.Graphics.ES30.All.ArrayBuffer,
                (IntPtr)(c_textureCoords.Length * sizeof(float)),
                c_textureCoords,
                OpenTK.Graphics.ES30.All.StaticDraw);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, 0);

            // build vertice colors into arrays
            float[] colors = new float[96];
            // 96 floats give RGBA for all 24 vertices, each set to col, so the colour buffer lines
            // up one-to-one with the positions.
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
                (IntPtr)(colors.Length * sizeof(float)),
                colors,
                OpenTK.Graphics.ES30.All.StaticDraw);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ArrayBuffer, 0);

            // build index list
            OpenTK.Graphics.ES30.GL.GenBuffers(1, out m_indexBuffer);
            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ElementArrayBuffer, m_indexBuffer);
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
            // A textured cube skips all uniform setup until its texture has loaded; renderGL tests
            // the same condition and draws nothing in the meantime.
            if (m_hasTexture && !m_texture.m_loaded)
            {
                return;
            }

            BaseMaterial bm = (BaseMaterial)Eng.m_renderMgr.m_shaderMgr.m_baseMaterial.UseShader();

            // Worth caching
            m_worldMatrix = worldMatrix;                                     // save world matrix
            // The matrix passed in is extended by position, then facing, then scale; reordering
            // these calls changes the result, because matrix products do not commute.
            m_worldMatrix.translate(m_position);                        // translate the matrix
	        m_worldMatrix.rotateEuler(m_facing);		                // rotate it as directed by generic method
	        m_worldMatrix.uniformScale(m_scale);		                // scale it as directed by generic method

            // Send to GL scratch pad
            bm.uWorldMatrix.set(ref m_worldMatrix);
            bm.uUseTextures.set(m_hasTexture);

            // Send to GL scratch pad - used for vertex normals
            m_worldNormalMatrix = new Mat3(m_worldMatrix);
            bm.uWorldNormalMatrix.set(ref m_worldNormalMatrix);
                
            // calculate worldViewProject matrix and send to GL scratch pad
            rp.m_camera.m_projectionViewMatrix.multiply(ref m_worldMatrix, out m_worldViewProjectionMatrix);
            bm.uWorldViewProjectionMatrix.set(ref m_worldViewProjectionMatrix);

        } // setTransform

        public override void setTexture()
        {
            base.setTexture();
            if (!m_hasTexture)
            {
                return;
            }

            if (m_hasTexture && !m_texture.m_loaded)
            {
                return;
            }
            ((BaseMaterial)Eng.m_renderMgr.m_shaderMgr.m_baseMaterial.UseShader()).uUseTextures.set(m_hasTexture);
            // Unit 0 is made active before binding, so the texture is attached to that unit.
            OpenTK.Graphics.ES30.GL.ActiveTexture(OpenTK.Graphics.ES30.TextureUnit.Texture0);
            OpenTK.Graphics.ES30.GL.BindTexture(OpenTK.Graphics.ES30.TextureTarget.Texture2D, m_texture.m_id);

        } // setTexture


        public override void renderGL(RenderPane rp)
        {
            base.renderGL(rp);
            if (m_hasTexture && !m_texture.m_loaded)
            {
                return;
            } 
            // With culling off, all six faces draw whatever their winding; depth writes stay on,
            // so the cube hides what lies behind it.
            OpenTK.Graphics.ES30.GL.Disable(OpenTK.Graphics.ES30.EnableCap.CullFace);

            // assignments after aVertexPosition.use()
            BaseMaterial bm = (BaseMaterial) Eng.m_renderMgr.m_shaderMgr.m_baseMaterial.UseShader();
            
            // These ids come from buildGL, which must have run before the first renderGL.
            bm.aVertexPosition.set(m_positionBuffer);
            bm.aVertexNormal.set(m_normalBuffer);
            bm.aVertexColor.set(m_colorBuffer);
            bm.aTextureCoord.set(m_textureCoordBuffer);

            OpenTK.Graphics.ES30.GL.BindBuffer(OpenTK.Graphics.ES30.BufferTarget.ElementArrayBuffer, m_indexBuffer);
            // Draws 12 triangles from 36 ushort indices, starting at offset 0 of the index buffer
            // bound just above.
            OpenTK.Graphics.ES30.GL.DrawElements(OpenTK.Graphics.ES30.PrimitiveType.Triangles, c_indices.Length, OpenTK.Graphics.ES30.DrawElementsType.UnsignedShort, (IntPtr)0);

        } // render
    } // Cube
}
