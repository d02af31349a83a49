/*
 * Draws 2D HUD shapes and textured quads in batches. Vertex positions, colours, texture
 * coordinates and 16-bit indices collect in CPU-side arrays, and the constructor creates one GL
 * buffer for each, sized to that array's maximum. A batch runs start, add, render: startColorDraw
 * or startTextureDraw empties the arrays, add methods append vertices and indices offset by the
 * current vertex count, and renderColorList or renderTextureList copies the used part into the GL
 * buffers and draws it with the matching shader. The imm methods wrap those three calls for one
 * shape, and render brackets the game's HUD callback with blending on and depth testing off.
 */
using System;
using OpenTK;
using OpenTK.Graphics.ES30;

namespace Engine
{
    public class Hud
    {
        /// <summary>
        /// Sent to both shaders as uScreenDim at every draw; set from the viewport size in the
        /// constructor and not updated anywhere in this class.
        /// </summary>
        public int m_hudWidth;
        public int m_hudHeight;
        private Vec2 m_screenDim;

        /// <summary>
        /// Batch mode, set by the start methods.
        /// </summary>
        private hudDrawEnum m_drawCommand;
        private bool m_drawTexture = false;
        private bool m_inDraw = false;

        /// <summary>
        /// Position and colour arrays are shared by every add method in a batch; the
        /// texture-coordinate array is used only in texture batches.
        /// </summary>
        private vec_f32 m_posVec;
        private vec_f32 m_colorVec;
        private vec_f32 m_texVec;
        private vec_u16 m_indVec;

        private int m_positionBuffer;
        private int m_colorBuffer;
        private int m_textureCoordBuffer;
        private int m_indexBuffer;

        /// <summary>
        /// Every HUD vertex gets this same z of 0.01.
        /// </summary>
        private const float c_hudDepth = (1.0f / 100);

        public Hud()
        {
            // Capacity is floats per vertex times 4096 vertices, e.g. 3 * 4096 = 12288 position
            // floats; the index array holds 8192 entries.
            this.m_posVec = new vec_f32(3 * 1024 * 4);
            this.m_colorVec = new vec_f32(4 * 1024 * 4);
            this.m_texVec = new vec_f32(2 * 1024 * 4);
            this.m_indVec = new vec_u16(2 * 1024 * 4);

            GL.GenBuffers(1, out m_positionBuffer);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_positionBuffer);
            // Each GL buffer is allocated once at the array's maximum size; later uploads
            // overwrite it from offset zero with BufferSubData, so a batch must stay within these
            // capacities.
            GL.BufferData(All.ArrayBuffer, this.m_posVec.maxBufferSize, this.m_posVec.m_array, All.DynamicDraw);

            GL.GenBuffers(1, out m_colorBuffer);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_colorBuffer);
            GL.BufferData(All.ArrayBuffer, this.m_colorVec.maxBufferSize, this.m_colorVec.m_array, All.DynamicDraw);

            GL.GenBuffers(1, out m_textureCoordBuffer);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_textureCoordBuffer);
            GL.BufferData(All.ArrayBuffer, this.m_texVec.maxBufferSize, this.m_texVec.m_array, All.DynamicDraw);

            GL.GenBuffers(1, out m_indexBuffer);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_indexBuffer);
            GL.BufferData(All.ElementArrayBuffer, this.m_indVec.maxBufferSize, this.m_indVec.m_array, All.DynamicDraw);
            // The element buffer is unbound after setup; each draw binds it again before use.
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);

            m_drawCommand = hudDrawEnum.triangle;
            m_drawTexture = false;
            m_inDraw = false;

            m_hudWidth = Eng.m_viewportWidth;
            m_hudHeight = Eng.m_viewportHeight;
        }

        public void render()
        {
            // Depth test off and alpha blending on last through the game's hudUpdate, where the
            // HUD draw calls are made; afterwards blending is turned off and depth testing on,
            // whatever their state was before.
            GL.Viewport(0, 0, Eng.m_viewportWidth, Eng.m_viewportHeight);

            GL.Disable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            
            Eng.m_game.hudUpdate();

            GL.Disable(EnableCap.Blend);
            GL.Enable(EnableCap.DepthTest);
        }

        /// <summary>
        /// Clears positions, colours and indices so the first add method gets base vertex 0; the
        /// texture-coordinate array is left as it is.
        /// </summary>
        public void startColorDraw(hudDrawEnum dcom)
        {
            m_posVec.clear();
            m_colorVec.clear();
            m_indVec.clear();

            m_drawCommand = dcom;
            m_drawTexture = false;
            m_inDraw = true;
        }

        public void renderColorList()
        {
            buildColorBuffer();
            renderColorBuffer();
        }

        public void buildColorBuffer()
        {
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_positionBuffer);
            // Only bufferSize bytes, the filled part, are copied, so the draw below reads no stale
            // vertices past the end of this batch.
            GL.BufferSubData(BufferTarget.ArrayBuffer, IntPtr.Zero, m_posVec.bufferSize, m_posVec.m_array);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_colorBuffer);
            GL.BufferSubData(BufferTarget.ArrayBuffer, IntPtr.Zero, m_colorVec.bufferSize, m_colorVec.m_array);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_indexBuffer);
            GL.BufferSubData(BufferTarget.ElementArrayBuffer, IntPtr.Zero, m_indVec.bufferSize, m_indVec.m_array);
        }

        public void renderColorBuffer()
        {
            HudColMaterial shader = (HudColMaterial)Eng.m_renderMgr.m_shaderMgr.m_hudColMaterial.UseShader();
            // The shaders receive the HUD size at each draw, so a resize or clip moves with it.
            m_screenDim = new Vec2(m_hudWidth, m_hudHeight);
            shader.uScreenDim.set(ref m_screenDim);
            // With culling off, both windings are drawn, so the order of the indices in the add
            // methods does not decide whether a triangle shows.
            GL.Disable(EnableCap.CullFace);

            GL.Disable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);

            // Position and colour attributes point at the buffers just filled by buildColorBuffer,
            // which must run first.
            shader.aVertexPosition.set(m_positionBuffer);
            shader.aVertexColor.set(m_colorBuffer);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_indexBuffer);
            // The count is the number of pushed indices, e.g. 6 for one filled rect.
            GL.DrawElements(PrimitiveType.Triangles, m_indVec.length, DrawElementsType.UnsignedShort, IntPtr.Zero);

            GL.Disable(EnableCap.Blend);
            // Depth testing and culling are switched on after the draw, whatever their state was
            // before it.
            GL.Enable(EnableCap.DepthTest);

            GL.Enable(EnableCap.CullFace);
        }

        public void immFillRect(Rect r, Col4 col)
        {
            startColorDraw(hudDrawEnum.triangle);
            addFillRect(r, col);
            renderColorList();
        }

        public void addFillRect(Rect r, Col4 col)
        {
            // Three floats per vertex, so 12 floats already pushed give base index 4 and this
            // rect's vertices become 4..7.
            int bi = m_posVec.length / 3;

            m_posVec.push3(r.x, r.y, c_hudDepth);
            m_colorVec.push4(col.R, col.G, col.B, col.A);
            
            m_posVec.push3(r.ex, r.y, c_hudDepth);
            m_colorVec.push4(col.R, col.G, col.B, col.A);

            m_posVec.push3(r.ex, r.ey, c_hudDepth);
            m_colorVec.push4(col.R, col.G, col.B, col.A);

            m_posVec.push3(r.x, r.ey, c_hudDepth);
            m_colorVec.push4(col.R, col.G, col.B, col.A);

            // Corners run (x,y), (ex,y), (ex,ey), (x,ey); both triangles share the diagonal from
            // corner 0 to corner 2.
            this.addIndex(bi, 0, 2, 1);
            this.addIndex(bi, 0, 3, 2);
        }

        public void immDrawThickRect(Rect r, Col4 col, int w)
        {
            startColorDraw(hudDrawEnum.triangle);
            addDrawThickRect(r, col, w);
            renderColorList();
        }

        public void addDrawThickRect(Rect r, Col4 color, int w)
        {
            // Vertices 0..3 are the rect's own corners and 4..7 the outer corners, so the filled
            // border lies outside r and its middle stays empty.
            int bi = m_posVec.length / 3;

            m_posVec.push3(r.x, r.y, c_hudDepth);
            m_posVec.push3(r.ex, r.y, c_hudDepth);
            m_posVec.push3(r.ex, r.ey, c_hudDepth);
            m_posVec.push3(r.x, r.ey, c_hudDepth);
            // The outer ring is grown outward by w on every side.
            m_posVec.push3(r.x - w, r.y - w, c_hudDepth);
            m_posVec.push3(r.ex + w, r.y - w, c_hudDepth);
            m_posVec.push3(r.ex + w, r.ey + w, c_hudDepth);
            m_posVec.push3(r.x - w, r.ey + w, c_hudDepth);

            m_colorVec.push4(color.R, color.G, color.B, color.A);
            m_colorVec.push4(color.R, color.G, color.B, color.A);
            m_colorVec.push4(color.R, color.G, color.B, color.A);
            m_colorVec.push4(color.R, color.G, color.B, color.A);
            m_colorVec.push4(color.R, color.G, color.B, color.A);
            m_colorVec.push4(color.R, color.G, color.B, color.A);
            m_colorVec.push4(color.R, color.G, color.B, color.A);
            m_colorVec.push4(color.R, color.G, color.B, color.A);
            
            // Two triangles per side: top uses 0,1,4,5, right 1,2,5,6, bottom 2,3,6,7 and left
            // 0,3,4,7.
            this.addIndex(bi, 0, 1, 4);
            this.addIndex(bi, 1, 4, 5);
            this.addIndex(bi, 1, 5, 2);
            this.addIndex(bi, 5, 6, 2);
            this.addIndex(bi, 6, 3, 2);
            this.addIndex(bi, 3, 7, 6);
            this.addIndex(bi, 3, 4, 7);
            this.addIndex(bi, 0, 3, 4);
        }

        public void addFilledPoly(float[,] ll, Col4 col)
        {
            int bi = m_posVec.length / 3;
            // Length counts every element of the 2D array, so halving it gives the row count only
            // when each row holds an x and a y.
            int n = ll.Length / 2;

            for (int i = 0; i < n; i++)
            {
                m_posVec.push3(ll[i, 0], ll[i, 1], c_hudDepth);
                m_colorVec.push4(col.R, col.G, col.B, col.A);
            }

            // Triangle fan from the first point: n points give n - 2 triangles, e.g. a square
            // gives (0,1,2) and (0,2,3); fewer than three points add vertices but no triangles.
            for (int i = 0; i < (n - 2); i++)
            {
                addIndex(bi, 0, i + 1, i + 2);
            }
        }

        public void immDrawCircle(float cx, float cy, float r, Col4 col, float w, int sides)
        {
            startColorDraw(hudDrawEnum.triangle);
            addDrawCircle(cx, cy, r, col, w, sides);
            renderColorList();
        }

        public void addDrawCircle(float cx, float cy, float r, Col4 col, float w, int sides)
        {
            // The stroke is centred on r: outer radius r + w/2, inner radius r - w/2.
            float angStep = ((float)Math.PI * 2.0f) / (float)sides;
            int bi = m_posVec.length / 3;

            float fr = r + (w / 2.0f);
            float ir = r - (w / 2.0f);

            int n = sides * 2;
            for (int i = 0; i < sides; i++)
            {
                float ang = angStep * i;

                float c = (float)Math.Cos(ang);
                float s = (float)Math.Sin(ang);

                m_posVec.push3(cx + fr * c, cy + fr * s, c_hudDepth);
                m_posVec.push3(cx + ir * c, cy + ir * s, c_hudDepth);

                m_colorVec.push4(col.R, col.G, col.B, col.A);
                m_colorVec.push4(col.R, col.G, col.B, col.A);

                // Even vertices are outer and odd inner; the modulo by n closes the ring, so with
                // sides 4 (n 8) the last step uses 6,7,0 and 7,1,0.
                this.addIndex(bi, (i * 2 + 0) % n, (i * 2 + 1) % n, (i * 2 + 2) % n);
                this.addIndex(bi, (i * 2 + 1) % n, (i * 2 + 3) % n, (i * 2 + 2) % n);
            }
        }

        public void addDrawCircle(float cx, float cy, float r, Col4 col, float w, int sides, float sa, float ea)
        {
            // The step is (ea - sa) / sides and vertices start at sa, so the last one sits one
            // step before ea: sa 0, ea π and sides 4 give angles 0, π/4, π/2 and 3π/4.
            float angStep = (ea - sa) / sides;
            int bi = m_posVec.length / 3;

            float fr = r + (w / 2.0f);
            float ir = r - (w / 2.0f);

            for (int i = 0; i < sides; i++)
            {
                float ang = sa + angStep * i;

                float c = (float)Math.Cos(ang);
                float s = (float)Math.Sin(ang);

                m_posVec.push3(cx + fr * c, cy + fr * s, c_hudDepth);
                m_posVec.push3(cx + ir * c, cy + ir * s, c_hudDepth);

                m_colorVec.push4(col.R, col.G, col.B, col.A);
                m_colorVec.push4(col.R, col.G, col.B, col.A);

                // The final angle gets no quad, so the arc stays open at both ends.
                if (i < (sides - 1))
                {
                    this.addIndex(bi, i * 2 + 0, i * 2 + 1, i * 2 + 2);
                    this.addIndex(bi, i * 2 + 1, i * 2 + 3, i * 2 + 2);
                }
            }
        }

        public void addDrawElongCircle(float cx, float cy, float r, Col4 col, float w, int sides, float eAng, float eMult)
        {
            float angStep = ((float)Math.PI * 2.0f) / (float)sides;
            int bi = m_posVec.length / 3;

            float fr = r + (w / 2.0f);
            float ir = r - (w / 2.0f);

            // Each local point is stretched along x by eMult, then turned by eAng about the
            // centre; with eMult 2 and eAng 0 the ring is twice as wide as tall.
            float cv = (float)Math.Cos(eAng);
            float sv = (float)Math.Sin(eAng);

            int n = sides * 2;
            for (int i = 0; i < sides; i++)
            {
                float ang = angStep * i;
                float c = (float)Math.Cos(ang);
                float s = (float)Math.Sin(ang);

                // Outer point: local x scaled by eMult, then rotated and moved by transX and
                // transY.
                float x0 = transX(cx, cv, sv, (fr * c * eMult), (fr * s));
                float y0 = transY(cy, cv, sv, (fr * c * eMult), (fr * s));

                m_posVec.push3(x0, y0, c_hudDepth);

                float x1 = transX(cx, cv, sv, (ir * c * eMult), (ir * s));
                float y1 = transY(cy, cv, sv, (ir * c * eMult), (ir * s));
                
                m_posVec.push3(x1, y1, c_hudDepth);

                m_colorVec.push4(col.R, col.G, col.B, col.A);
                m_colorVec.push4(col.R, col.G, col.B, col.A);

                // Same even-outer, odd-inner layout and modulo wrap as the plain ring.
                this.addIndex(bi, (i * 2 + 0) % n, (i * 2 + 1) % n, (i * 2 + 2) % n);
                this.addIndex(bi, (i * 2 + 1) % n, (i * 2 + 3) % n, (i * 2 + 2) % n);
            }
        }

        /// <summary>
        /// transX and transY rotate the local point (lx, ly) by the angle whose cosine is cv and
        /// sine is sv, then add the origin.
        /// </summary>
        private float transX(float ox, float cv, float sv, float lx, float ly)
        {
            return ox + lx * cv - ly * sv;
        }

        private float transY(float oy, float cv, float sv, float lx, float ly)
        {
            return oy + ly * cv + lx * sv;
        }

        public void immFillCircle(float cx, float cy, float r, int sides, Col4 col)
        {
            startColorDraw(hudDrawEnum.triangle);
            addFillCircle(cx, cy, r, col, sides);
            renderColorList();
        }

        public void addFillCircle(float cx, float cy, float r, Col4 col, int sides)
        {
            float angStep = ((float)Math.PI * 2.0f) / (float)sides;
            int bi = m_posVec.length / 3;

            // Vertex 0 is the centre; rim vertices follow at 1..sides.
            m_posVec.push3(cx, cy, c_hudDepth);
            m_colorVec.push4(col.R, col.G, col.B, col.A);

            for (int i = 0; i < sides; i++)
            {
                float ang = angStep * i;
                float c = (float)Math.Cos(ang);
                float s = (float)Math.Sin(ang);

                m_posVec.push3(cx + r * c, cy + r * s, c_hudDepth);
                m_colorVec.push4(col.R, col.G, col.B, col.A);

                // The modulo wraps the last triangle back to rim vertex 1: sides 3 gives (0,1,2),
                // (0,2,3), (0,3,1).
                this.addIndex(bi, 0, i + 1, ((i + 1) % (sides)) + 1);
            }
        }

        public void addFillWedge(float cx, float cy, float ir, float or, float sa, float ea, Col4 col, int sides)
        {
            // Dividing by sides - 1 puts the first vertex at sa and the last exactly at ea: sa 0,
            // ea π/2 and sides 3 give 0, π/4 and π/2. sides below 2 gives a step that is infinite
            // or NaN.
            float angStep = (ea - sa) / (sides - 1);
            int bi = m_posVec.length / 3;

            for (int i = 0; i < sides; i++)
            {
                float ang = sa + angStep * i;

                float c = (float)Math.Cos(ang);
                float s = (float)Math.Sin(ang);

                // Each angle pushes the outer point then the inner one, so even vertices lie on
                // radius or and odd ones on ir.
                m_posVec.push3(cx + or * c, cy + or * s, c_hudDepth);
                m_posVec.push3(cx + ir * c, cy + ir * s, c_hudDepth);

                m_colorVec.push4(col.R, col.G, col.B, col.A);
                m_colorVec.push4(col.R, col.G, col.B, col.A);

                if (i < (sides - 1))
                {
                    this.addIndex(bi, i * 2 + 0, i * 2 + 1, i * 2 + 2);
                    this.addIndex(bi, i * 2 + 1, i * 2 + 3, i * 2 + 2);
                }
            }

        }

        public void addDrawWedge(float cx, float cy, float ir, float or, float sa, float ea, float lw, Col4 col, int sides)
        {
            // Draws the wedge outline with strokes 2 * lw wide centred on radii ir and or; like
            // addFillWedge, the step spans sa to ea exactly.
            float angStep = (ea - sa) / (sides - 1);
            int bi = m_posVec.length / 3;

            float iri = ir - lw;
            float ire = ir + lw;
            float ori = or - lw;
            float ore = or + lw;

            for (int i = 0; i < sides; i++)
            {
                float ang = sa + angStep * i;

                float c = (float)Math.Cos(ang);
                float s = (float)Math.Sin(ang);

                // Four vertices per angle: 4i is at ir - lw, 4i+1 at ir + lw, 4i+2 at or - lw and
                // 4i+3 at or + lw.
                m_posVec.push3(cx + iri * c, cy + iri * s, c_hudDepth);
                m_posVec.push3(cx + ire * c, cy + ire * s, c_hudDepth);

                m_colorVec.push4(col.R, col.G, col.B, col.A);
                m_colorVec.push4(col.R, col.G, col.B, col.A);

                m_posVec.push3(cx + ori * c, cy + ori * s, c_hudDepth);
                m_posVec.push3(cx + ore * c, cy + ore * s, c_hudDepth);

                m_colorVec.push4(col.R, col.G, col.B, col.A);
                m_colorVec.push4(col.R, col.G, col.B, col.A);
            }

            // An angle of 2 * lw / radius spans an arc of length 2 * lw, so the radial side
            // strokes come out about as thick as the curved ones.
            float itha = (2.0f * lw) / ire;
            float otha = (2.0f * lw) / ori;

            // The four side points land at 4 * sides .. 4 * sides + 3: inner and outer at the sa
            // end, then inner and outer at the ea end.
            this.addWedgeSidePoint(cx, cy, sa + itha, ire, col);
            this.addWedgeSidePoint(cx, cy, sa + otha, ori, col);
            this.addWedgeSidePoint(cx, cy, ea - itha, ire, col);
            this.addWedgeSidePoint(cx, cy, ea - otha, ori, col);

            // Start cap: the first two angles (vertices 0..7) join the sa side points to form the
            // first band segments and the radial stroke at sa.
            this.addIndex(bi, 0, 1, 4 * sides);
            this.addIndex(bi, 0, 4 * sides, 4);
            this.addIndex(bi, 4 * sides, 5, 4);

            this.addIndex(bi, 2, 3, 4 * sides + 1);
            this.addIndex(bi, 3, 7, 4 * sides + 1);
            this.addIndex(bi, 4 * sides + 1, 7, 6);

            this.addIndex(bi, 1, 2, 4 * sides + 1);
            this.addIndex(bi, 1, 4 * sides + 1, 4 * sides);

            // The base moves to the first side point so negative offsets reach the last two
            // angles: with sides 5 the base is bi + 20, -4 gives vertex 16 (inner edge at the last
            // angle) and 2 gives 22, the inner side point at ea.
            this.addIndex(bi + 4 * sides, -3, -4, 2);
            this.addIndex(bi + 4 * sides, -4, -8, 2);
            this.addIndex(bi + 4 * sides, -8, -7, 2);

            this.addIndex(bi + 4 * sides, -1, -2, 3);
            this.addIndex(bi + 4 * sides, -5, -1, 3);
            this.addIndex(bi + 4 * sides, -6, -5, 3);

            this.addIndex(bi + 4 * sides, -2, -3, 2);
            this.addIndex(bi + 4 * sides, 2, 3, -2);

            // Covers band segments 1 to sides - 3; the first and last segments are built by the
            // caps above.
            for (int i = 1; i < (sides - 2); i++)
            {
                this.addIndex(bi, i * 4 + 0, i * 4 + 1, i * 4 + 4);
                this.addIndex(bi, i * 4 + 1, i * 4 + 5, i * 4 + 4);

                this.addIndex(bi, i * 4 + 2, i * 4 + 3, i * 4 + 6);
                this.addIndex(bi, i * 4 + 3, i * 4 + 7, i * 4 + 6);
            }
        }

        /// <summary>
        /// Appends one vertex at the given angle and radius from the centre with its colour, and no
        /// indices.
        /// </summary>
        public void addWedgeSidePoint(float cx, float cy, float angle, float radius, Col4 col)
        {
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);

            m_posVec.push3(cx + radius * c, cy + radius * s, c_hudDepth);
            m_colorVec.push4(col.R, col.G, col.B, col.A);

        }

        public void startTextureDraw()
        {
            // Clears positions, texture coordinates and indices; the colour array is left as it
            // is.
            m_posVec.clear();
            m_texVec.clear();
            m_indVec.clear();

            m_drawCommand = hudDrawEnum.triangle;
            m_drawTexture = true;
            m_inDraw = true;
        }

        public void immDrawSubTexture(anchorEnum anchor, int x, int y, int w, int h, Texture tex, 
            int iw, int ih, int tax, int tay, int tbx, int tby, Col4 col)
        {
            startTextureDraw();
            addSubTexture(anchor, x, y, w, h, tex, iw, ih, tax, tay, tbx, tby);
            renderTextureList(tex,col);
        }

        public void addSubTexture(anchorEnum anchor, int x, int y, int w, int h, Texture tex,
            int iw, int ih, int tax, int tay, int tbx, int tby)
        {
            int bi = m_posVec.length / 3;

            // The anchor moves (x, y) to the quad's x, y corner; integer halving truncates, so w 5
            // with center shifts x by 2.
            switch (anchor)
            {
                case anchorEnum.topRight:
                    x -= w;
                    break;
                case anchorEnum.bottomLeft:
                    y += h;
                    break;
                case anchorEnum.bottomRight:
                    x -= w;
                    y += h;
                    break;
                case anchorEnum.center:
                    x -= w / 2;
                    y -= h / 2;
                    break;
                case anchorEnum.topCenter:
                    x -= w / 2;
                    break;
                case anchorEnum.topLeft:
                default:
                    break;
            }

            int xx = x + w;
            int yy = y + h;

            m_posVec.push3(x, yy, c_hudDepth);
            // Pixel coordinates in an iw by ih image become 0..1 texture coordinates: tax 64 in a
            // 256-wide image gives 0.25; a zero iw or ih gives infinite or NaN values.
            m_texVec.push2((float)tax / iw, (float)tby / ih);

            m_posVec.push3(xx, yy, c_hudDepth);
            m_texVec.push2((float)tbx / iw, (float)tby / ih);

            m_posVec.push3(xx, y, c_hudDepth);
            m_texVec.push2((float)tbx / iw, (float)tay / ih);

            m_posVec.push3(x, y, c_hudDepth);
            m_texVec.push2((float)tax / iw, (float)tay / ih);

            // Same corner order and triangle split as addFillRect.
            this.addIndex(bi, 0, 2, 1);
            this.addIndex(bi, 0, 3, 2);
        }

        public void immDrawTexture(anchorEnum anchor, float x, float y, float iw, float ih, Col4 col, Texture tex)
        {
            startTextureDraw();
            addDrawTexture(anchor, x, y, iw, ih, tex);
            renderTextureList(tex, col);
        }

        public void addDrawTexture(anchorEnum anchor, float x, float y, float iw, float ih, Texture tex)
        {
            int bi = m_posVec.length / 3;

            switch (anchor)
            {
                case anchorEnum.topRight:
                    x -= iw;
                    break;
                case anchorEnum.bottomLeft:
                    y += ih;
                    break;
                case anchorEnum.bottomRight:
                    x -= iw;
                    y += ih;
                    break;
                case anchorEnum.center:
                    x -= iw / 2.0f;
                    y -= ih / 2.0f;
                    break;
                case anchorEnum.topCenter:
                    x -= iw/2.0f;
                    break;
                case anchorEnum.topLeft:
                default:
                    break;
            }

            float xx = x + iw;
            float yy = y + ih;

            m_posVec.push3(x, yy, c_hudDepth);
            // The whole texture is mapped: the vertex at y + ih gets v = 1 and the one at y gets v
            // = 0.
            m_texVec.push2(0, 1);

            m_posVec.push3(xx, yy, c_hudDepth);
            m_texVec.push2(1, 1);

            m_posVec.push3(xx, y, c_hudDepth);
            m_texVec.push2(1, 0);

            m_posVec.push3(x, y, c_hudDepth);
            m_texVec.push2(0, 0);

            this.addIndex(bi, 0, 2, 1);
            this.addIndex(bi, 0, 3, 2);
        }

        public void immDrawTexture(anchorEnum anchor, float x, float y, float rot, float iw, float ih, Col4 col, Texture tex)
        {
            startTextureDraw();
            addDrawTexture(anchor, x, y, rot, iw, ih, tex);
            renderTextureList(tex, col);
        }

        public void addDrawTexture(anchorEnum anchor, float x, float y, float rot, float iw, float ih, Texture tex)
        {
            int bi = m_posVec.length / 3;

            switch (anchor)
            {
                case anchorEnum.topRight:
                    x -= iw;
                    break;
                case anchorEnum.bottomLeft:
                    y += ih;
                    break;
                case anchorEnum.bottomRight:
                    x -= iw;
                    y += ih;
                    break;
                case anchorEnum.center:
                    x -= iw / 2.0f;
                    y -= ih / 2.0f;
                    break;
                case anchorEnum.topCenter:
                    x -= iw/2.0f;
                    break;
                case anchorEnum.topLeft:
                default:
                    break;
            }

            float xx = x + iw;
            float yy = y + ih;

            // After anchoring, the four corners are turned by rot radians about the quad's centre
            // with the same rotation formula as transX and transY.
            float s = (float)Math.Sin(rot);
            float c = (float)Math.Cos(rot);

            float ox = x + iw/2.0f;
            float oy = y + ih/2.0f;

            float p0x = (x - ox) * c - (yy - oy) * s + ox;
            float p0y = (yy - oy) * c + (x - ox) * s + oy;

            float p1x = (xx - ox) * c - (yy - oy) * s + ox;
            float p1y = (yy - oy) * c + (xx - ox) * s + oy;

            float p2x = (xx - ox) * c - (y - oy) * s + ox;
            float p2y = (y - oy) * c + (xx - ox) * s + oy;

            float p3x = (x - ox) * c - (y - oy) * s + ox;
            float p3y = (y - oy) * c + (x - ox) * s + oy;

            m_posVec.push3(p0x, p0y, c_hudDepth);
            m_texVec.push2(0, 1);

            m_posVec.push3(p1x, p1y, c_hudDepth);
            m_texVec.push2(1, 1);

            m_posVec.push3(p2x, p2y, c_hudDepth);
            m_texVec.push2(1, 0);

            m_posVec.push3(p3x, p3y, c_hudDepth);
            m_texVec.push2(0, 0);

            this.addIndex(bi, 0, 2, 1);
            this.addIndex(bi, 0, 3, 2);
        }

        /// <summary>
        /// baseIndex is the base vertex; each offset is added to it and cast to ushort, so any total
        /// over 65535 wraps around.
        /// </summary>
        public void addIndex(int baseIndex, params int[] indList)
        {
            foreach (int i in indList)
            {
                // Offsets may be negative, as addDrawWedge's are, as long as the sum with
                // baseIndex is a valid vertex.
                m_indVec.push((ushort)(baseIndex+i));
            }
        }

        public void renderTextureList(Texture tex, Col4 col)
        {
            buildTextureBuffer();
            renderTextureBuffer(tex, col);
        }

        public void buildTextureBuffer()
        {
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_positionBuffer);
            // Same upload as buildColorBuffer, with texture coordinates in place of colours; the
            // colour buffer is not touched.
            GL.BufferSubData(BufferTarget.ArrayBuffer, IntPtr.Zero, m_posVec.bufferSize, m_posVec.m_array);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_textureCoordBuffer);
            GL.BufferSubData(BufferTarget.ArrayBuffer, IntPtr.Zero, m_texVec.bufferSize, m_texVec.m_array);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_indexBuffer);
            GL.BufferSubData(BufferTarget.ElementArrayBuffer, IntPtr.Zero, m_indVec.bufferSize, m_indVec.m_array);
        }

        public void renderTextureBuffer(Texture tex, Col4 col)
        {
            HudTexMaterial shader = (HudTexMaterial)Eng.m_renderMgr.m_shaderMgr.m_hudTexMaterial.UseShader();

            m_screenDim = new Vec2(m_hudWidth, m_hudHeight);
            shader.uScreenDim.set(ref m_screenDim);
            // Sampler 0 matches texture unit 0, to which tex is bound below.
            shader.uSampler.set(0);
            shader.uTextureColor.set(ref col);

            GL.Disable(EnableCap.CullFace);

            GL.Disable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);

            GL.ActiveTexture(TextureUnit.Texture0);
            GL.BindTexture(TextureTarget.Texture2D, tex.m_id);

            shader.aVertexPosition.set(m_positionBuffer);
            shader.aTextureCoord.set(m_textureCoordBuffer);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_indexBuffer);

            // The same index count and draw call as the colour path, now reading positions and
            // texture coordinates.
            GL.DrawElements(PrimitiveType.Triangles, m_indVec.length, DrawElementsType.UnsignedShort, IntPtr.Zero);

            GL.Disable(EnableCap.Blend);
            // Depth testing and culling are switched on after the draw, as in renderColorBuffer.
            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.CullFace);
        }

    }
}
