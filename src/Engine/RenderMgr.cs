/*
 * Owns the rendering subsystems and drives each frame: it clears the window, advances particles,
 * draws every render pane in insertion order, then draws the HUD on top. Scene-editing calls take
 * an optional pane and fall back to the full-window screen pane created in the constructor. The
 * viewport clip and resize methods keep the GL viewport in step with the width and height stored
 * in the HUD and text managers.
 */
using System.Collections.Generic;
using OpenTK.Graphics.ES30;

namespace Engine
{
	public class RenderMgr
	{
		bool m_enable;
		public ShaderMgr m_shaderMgr;
		public TextureMgr m_textureMgr;
		public Hud m_hud;
		public ParticleMgr m_particleMgr;
		public TextMgr m_textMgr;
		List<RenderPane> m_renderPane;
		RenderPane m_defaultPane;

		public Col4 m_clearColor;

		public RenderMgr ()
		{
			m_enable = true;
			// Logs the GL and GLSL versions. ShaderMgr is built next because every material
			// compiles and links its GL program inside BuildShaders.
			initGL ();
			m_shaderMgr = new ShaderMgr ();
			m_shaderMgr.BuildShaders ();
			m_textureMgr = new TextureMgr ();
			m_hud = new Hud ();
			m_particleMgr = new ParticleMgr ();
			m_textMgr = new TextMgr ();
			m_renderPane = new List<RenderPane> ();

			// The default pane starts at the full viewport size read from Eng, so Eng's viewport
			// dimensions must be set before this constructor runs.
			Rect r = new Rect (0, 0, Eng.m_viewportWidth, Eng.m_viewportHeight);
			m_defaultPane = new RenderPane (RenderPane.paneType.screen, r);
			m_renderPane.Add (m_defaultPane);
			m_clearColor = Col4.BrightBlue;
		}
		public void initGL()
		{
			System.Console.WriteLine ("OpenGL version: {0} GLSL version: {1}", GL.GetString (StringName.Version), GL.GetString (StringName.ShadingLanguageVersion));
		}
		public void enable(bool isEnabled)
		{
			m_enable = isEnabled;
		}
		public void setBackdrop(RenderObject backdrop, RenderPane rp = null)
		{
			if (rp == null) {
				rp = m_defaultPane;
			}
			rp.setBackdrop (backdrop);
		}
		public void clearBackdrop(RenderPane rp = null)
		{
			if (rp == null) {
				rp = m_defaultPane;
			}
			rp.clearBackdrop ();
		}
		public Camera getCamera(RenderPane rp = null)
		{
			if (rp == null) {
				rp = m_defaultPane;
			}
			return rp.getCamera();
		}
		public void addObject (RenderObject obj, RenderPane rp = null)
		{
			if (rp == null) {
				rp = m_defaultPane;
			}
			rp.addObject (obj);
		}
		public void removeObject (RenderObject obj, RenderPane rp = null)
		{
			if (rp == null) {
				rp = m_defaultPane;
			}
			rp.removeObject (obj);
		}
		public void clear(RenderPane rp = null)
		{
			if (rp == null) {
				rp = m_defaultPane;
			}
			rp.clear ();
		}
		public void render()
		{
			// When disabled, the whole frame is skipped, including the HUD.
			if (!m_enable) {
				return;
			}
			initScene ();
			// Particles are advanced once per frame here, while each pane draws them with its own
			// camera.
			m_particleMgr.update ();
			renderPanes ();
			m_hud.render ();
			endScene ();
		}
		/// <summary>
		/// Narrows GL drawing and the HUD and text layout size to bounds. restoreViewportClip
		/// undoes this with the full window size.
		/// </summary>
		public void setViewportClip(Rect bounds)
		{
			GL.Viewport (bounds.x, bounds.y, bounds.w, bounds.h);
			m_hud.m_hudWidth = bounds.w;
			m_hud.m_hudHeight = bounds.h;
			m_textMgr.m_hudWidth = bounds.w;
			m_textMgr.m_hudHeight = bounds.h;
		}
		public void restoreViewportClip()
		{
			GL.Viewport (0, 0, Eng.m_viewportWidth, Eng.m_viewportHeight);
			m_hud.m_hudWidth = Eng.m_viewportWidth;
			m_hud.m_hudHeight = Eng.m_viewportHeight;
			m_textMgr.m_hudWidth = Eng.m_viewportWidth;
			m_textMgr.m_hudHeight = Eng.m_viewportHeight;
		}


		public void initScene()
		{
			GL.Viewport (0, 0, Eng.m_viewportWidth, Eng.m_viewportHeight);
			GL.ClearColor (m_clearColor.R, m_clearColor.G, m_clearColor.B, m_clearColor.A);
			GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
			GL.Enable (EnableCap.DepthTest);
			GL.Enable (EnableCap.CullFace);
			GL.FrontFace (FrontFaceDirection.Ccw);
			GL.CullFace (CullFaceMode.Back);
		}
		public void renderPanes()
		{
			for (int i = 0; i < m_renderPane.Count; i++) {
				m_renderPane [i].render ();
			}
		}
		public void endScene()
		{

		}

		public void windowResize()
		{
			for (int i = 0; i < m_renderPane.Count; i++) {
				m_renderPane [i].windowResize ();
			}
			m_hud.m_hudWidth = Eng.m_viewportWidth;
			m_hud.m_hudHeight = Eng.m_viewportHeight;
			m_textMgr.m_hudWidth = Eng.m_viewportWidth;
			m_textMgr.m_hudHeight = Eng.m_viewportHeight;
		}
	}
}
