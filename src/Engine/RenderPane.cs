/*
 * Holds one view of the scene: a camera, a backdrop, opaque and translucent object lists, plugins
 * and lighting settings. It draws either straight into a rectangle of the window or into an
 * offscreen texture. A nonzero m_frameBuffer marks the texture kind, and it decides whether render
 * binds and clears its own target or only sets the viewport. Each render builds the camera
 * matrices, then draws the backdrop, pushes lighting to the base material, and draws opaque
 * objects, plugins, translucent objects and particles, in that order.
 */
using System.Collections.Generic;
using OpenTK.Graphics.ES30;

namespace Engine
{
	public class RenderPane
	{
		public enum paneType { screen, texture };
		public Camera m_camera;
		public Rect m_viewRect;

		/// <summary>
		/// Zero means the default window framebuffer. Only texture panes get a generated frame
		/// buffer, colour texture and depth buffer.
		/// </summary>
		public int m_frameBuffer;
		public int m_frameTexture;
		public int m_depthBuffer;
		public RenderObject m_backdrop;
		public List < RenderObject > m_renderObjectList;
		public List < RenderObject > m_renderTranslucentObjectList;

		Vec3 m_paneOffset;
		float m_paneScale;
		Col3 m_ambient;
		Vec3 m_pointLoc;
		Col3 m_pointColor;
		float m_sunAngle;
		Vec3 m_dirLighting;
		Col3 m_dirColor;
		Mat4 m_worldMatrix;
		Mat4 m_worldViewProjectionMatrix;

		List < IRenderPlugin > m_pluginList;

		public RenderPane (paneType pt, Rect viewRect)
		{
			m_viewRect = viewRect;
			m_camera = new Camera (viewRect);

			if (pt == paneType.texture) {
				BuildFrameBuffer ();
			} else {
				m_frameBuffer = 0;
			}
			m_backdrop = null;
			m_renderObjectList = new List<RenderObject> ();
			m_renderTranslucentObjectList = new List<RenderObject> ();

			m_paneOffset = new Vec3 (0, 0, 0);
			m_paneScale = 1;
			m_ambient = new Col3 (.3f, .3f, .3f);
			m_pointLoc = new Vec3 (0, 0, -5.0f);
			m_pointColor = new Col3 (0, 0, 0);
			m_sunAngle = mut.degToRad (17.0f);
			// setLighting replaces this from m_sunAngle before every draw, so this starting value
			// is never sent to the shader.
			m_dirLighting = new Vec3 (0, 1, -1);
			m_dirColor = new Col3 (0.65f, 0.65f, 0.65f);
			m_worldMatrix = Mat4.Identity;
			m_worldViewProjectionMatrix = new Mat4 ();
			m_pluginList = new List<IRenderPlugin> ();
		}

		public void BuildFrameBuffer()
		{
			GL.GenFramebuffers (1, out m_frameBuffer);
			GL.BindFramebuffer (FramebufferTarget.Framebuffer, m_frameBuffer);
			m_frameTexture = GL.GenTexture ();
			GL.BindTexture (TextureTarget.Texture2D, m_frameTexture);
			// Allocates an RGBA byte texture of the pane size with no initial pixels. A 16-bit
			// depth renderbuffer of the same size is attached so depth testing works offscreen.
			GL.TexImage2D (TextureTarget2d.Texture2D, 0, TextureComponentCount.Rgba, m_viewRect.w, m_viewRect.h, 0, PixelFormat.Rgba, PixelType.UnsignedByte, System.IntPtr.Zero);
			GL.TexParameter (TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
			GL.TexParameter (TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
			GL.TexParameter (TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int) TextureWrapMode.ClampToEdge);
			GL.TexParameter (TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int) TextureWrapMode.ClampToEdge);
			GL.GenRenderbuffers (1, out m_depthBuffer);
			GL.BindRenderbuffer (RenderbufferTarget.Renderbuffer, m_depthBuffer);
			GL.RenderbufferStorage (RenderbufferTarget.Renderbuffer, RenderbufferInternalFormat.DepthComponent16, m_viewRect.w, m_viewRect.h);
			GL.FramebufferTexture2D (All.Framebuffer, All.ColorAttachment0, All.Texture2D, m_frameTexture, 0);
			GL.FramebufferRenderbuffer (All.Framebuffer, All.DepthAttachment, All.Renderbuffer, m_depthBuffer);
			// Everything is unbound afterwards, so later draws go to the window until render binds
			// this frame buffer.
			GL.BindTexture (TextureTarget.Texture2D, 0);
			GL.BindRenderbuffer (RenderbufferTarget.Renderbuffer, 0);
			GL.BindFramebuffer (FramebufferTarget.Framebuffer, 0);
		}
		public void setBackdrop(RenderObject obj)
		{
			obj.buildGL ();
			m_backdrop = obj;
		}
		public void clearBackdrop()
		{
			m_backdrop = null;
		}
		public Camera getCamera()
		{
			return m_camera;
		}
		public void addObject (RenderObject obj)
		{
			obj.buildGL ();
			// The list is chosen by isTranslucent at add time, and removeObject picks its list the
			// same way, so an object's answer must not change while it is in the pane. Adding the
			// same object twice runs buildGL again and lists it twice.
			if (obj.isTranslucent ()) {
				m_renderTranslucentObjectList.Add (obj);
			} else {
				m_renderObjectList.Add (obj);
			}
		}
		public void removeObject (RenderObject obj)
		{
			if (obj.isTranslucent ()) {
				m_renderTranslucentObjectList.Remove (obj);
			} else {
				m_renderObjectList.Remove (obj);
			}
		}
		public void clear()
		{
			m_renderTranslucentObjectList.Clear ();
			m_renderObjectList.Clear ();
			m_pluginList.Clear ();
			clearBackdrop ();
		}
		public void render()
		{
			if (m_frameBuffer != 0) {
				GL.BindFramebuffer (FramebufferTarget.Framebuffer, m_frameBuffer);
				GL.Viewport (0, 0, m_viewRect.w, m_viewRect.h);
				// A texture pane clears to transparent black and sets its own depth and cull
				// state. A screen pane clears nothing here and relies on RenderMgr.initScene
				// having cleared the window.
				GL.ClearColor (0, 0, 0, 0);
				GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
				GL.Enable (EnableCap.DepthTest);
				GL.Enable (EnableCap.CullFace);
				GL.FrontFace (FrontFaceDirection.Ccw);
				GL.CullFace (CullFaceMode.Back);
			} else {
				GL.Viewport (m_viewRect.x, m_viewRect.y, m_viewRect.w, m_viewRect.h);
			}
			setPaneLocation ();
			updateCamera ();
			renderBackdrop ();
			setLighting ();
			drawObjects ();
			renderPlugins ();
			// Translucent objects come after the opaque objects and plugins, so they are drawn
			// over what is already in the colour and depth buffers.
			drawTranslucentObjects ();
			Eng.m_renderMgr.m_particleMgr.render (m_camera.m_projectionViewMatrix);
			if (m_frameBuffer != 0) { // create a mipmap if frame has been rendered to a texture, then reset back to render to framebuffer 0
				GL.BindTexture (TextureTarget.Texture2D, m_frameTexture);
				GL.GenerateMipmap (TextureTarget.Texture2D);
				GL.BindTexture (TextureTarget.Texture2D, 0);
				GL.BindFramebuffer (FramebufferTarget.Framebuffer, 0);
			}
		}
		public void setPaneLocation()
		{
			m_camera.buildProjectionMatrix (m_paneOffset, m_paneScale);
		}
		public void updateCamera()
		{
			m_camera.updateCamera ();
		}
		public void renderBackdrop()
		{
			if (m_backdrop != null) {
				m_backdrop.setTexture ();
				m_backdrop.setTransform (m_worldMatrix, this);
				m_backdrop.renderGL (this);
			}
		}
		public void setLighting()
		{
			// UseShader makes the base material current, and the uniform sets below act on the
			// current program, so this must come first. The sampler is then pointed at texture
			// unit 0.
			BaseMaterial bgs = (BaseMaterial)Eng.m_renderMgr.m_shaderMgr.m_baseMaterial.UseShader ();
			bgs.uSampler.set (0); // texture unit
			// Lighting
			m_dirLighting = new Vec3 (mut.cos (m_sunAngle), -1, mut.sin (m_sunAngle));
			bgs.uAmbientColor.set (ref m_ambient);
			bgs.uPointLightingLocation.set (ref m_pointLoc);
			bgs.uPointLightingColor.set (ref m_pointColor);
			Vec3 ad = m_dirLighting;
			ad.v.Normalize ();
			ad.v.Scale (-1.0f, -1.0f, -1.0f);
			bgs.uLightingDirection.set (ref ad);
			bgs.uDirectionalColor.set (ref m_dirColor);
		}
		public void drawObjects()
		{
			for (int i = 0; i < m_renderObjectList.Count; i++) {
				m_renderObjectList [i].setTexture ();
				m_renderObjectList [i].setTransform (m_worldMatrix, this);
				m_renderObjectList [i].renderGL (this);
			}
		}
		public void drawTranslucentObjects()
		{
			for (int i = 0; i < m_renderTranslucentObjectList.Count; i++) {
				m_renderTranslucentObjectList [i].setTexture ();
				m_renderTranslucentObjectList [i].setTransform (m_worldMatrix, this);
				m_renderTranslucentObjectList [i].renderGL (this);
			}
		}
		public void renderPlugins()
		{
			for (int i = 0; i < m_pluginList.Count; i++) {
				m_pluginList [i].renderPlugin (this);
			}
		}
			
		public void windowResize()
		{
			// Resizing always resets the pane to the full window at the origin, whatever rectangle
			// setSize gave it.
			m_viewRect.set (0, 0, Eng.m_viewportWidth, Eng.m_viewportHeight);
			m_camera.windowResize ();
		}
		public void setSize(Rect viewRect)
		{
			m_viewRect = viewRect;
			m_camera.setSize (m_viewRect.x, m_viewRect.y, m_viewRect.w, m_viewRect.h);
		}
	}
}
