/*
 * Hosts the game in an OpenTK Android view. The constructor records the context, font scale and
 * banner height, and it turns touch events into left-button mouse events for the shared input
 * manager. OnLoad creates the engine core once and starts the frame loop. From then on,
 * OnUpdateFrame and OnRenderFrame drive the core's update and render calls, and OnResize passes
 * each new size on. CreateFrameBuffer tries three graphics modes in turn and throws if none works.
 */
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Platform;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Runtime;
using OpenTK.Platform.Android;

namespace Cluster
{
    public class ClusterDroid : AndroidGameView
    {
        /// <summary>
        /// Created lazily in OnLoad. OnResize, the frame handlers and creditAdWatch use it with no
        /// null check, so they rely on OnLoad having already run.
        /// </summary>
        public Engine.Core m_engCore;
        /// <summary>
        /// Static, so the context of the most recently built view can be reached without holding an
        /// instance.
        /// </summary>
        public static Context m_engContext;
        private int m_bannerHeight;

        #region public ClusterDroid(Context context, int bannerHeight)

        /// <summary>
        /// Creates the game view and hooks up touch input.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="bannerHeight"></param>
        public ClusterDroid(Context context, int bannerHeight)
            : base(context)
        {
            // ScaledDensity includes the user's font-size preference, so text scales with that
            // setting as well as screen density.
            Platform.OpSys.SetFontScale(this.Resources.DisplayMetrics.ScaledDensity);

            m_engContext = context;

            this.Touch += new EventHandler<Android.Views.View.TouchEventArgs>(ClusterDroid_Touch);
            m_bannerHeight = bannerHeight;
        }

        void ClusterDroid_Touch(object sender, Android.Views.View.TouchEventArgs e)
        {
            // Masking removes the pointer-index bits, so only the base action is compared.
            // Pointer-down, pointer-up, cancel and all other actions fall through and are ignored.
            switch (e.Event.Action & MotionEventActions.Mask)
            { 
                case MotionEventActions.Down:
                    // GetX and GetY with no index read the first pointer, and the cast truncates
                    // the fractional pixel position.
                    Eng.m_inputMgr.handleMouseDown(Engine.mouseButtonEnum.left, (int)e.Event.GetX(), (int)e.Event.GetY());
                    break;

                case MotionEventActions.Move:
                    Eng.m_inputMgr.handleMouseMove((int)e.Event.GetX(), (int)e.Event.GetY());
                    break;

                case MotionEventActions.Up:
                    Eng.m_inputMgr.handleMouseUp(Engine.mouseButtonEnum.left, (int)e.Event.GetX(), (int)e.Event.GetY());
                    break;

            }
        }

        #endregion

        /// <summary>
        /// Setup OpenGL and initialize the engine core.
        /// </summary>
        /// <param name="e">Not used.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            Size size = this.Size;

            // The null check keeps an existing engine, and its game state, if OnLoad runs again on
            // this view.
            if (m_engCore == null)
            {
                m_engCore = new Engine.Core(size.Width, size.Height, m_bannerHeight);
            }

            // Requests 60 update/render cycles per second.
            Run(60);
        }

        /// <summary>
        /// Respond to resize events
        /// </summary>
        /// <param name="e">Not used.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Size size = this.Size;
            m_engCore.windowResize(size.Width, size.Height, m_bannerHeight);
        }

        protected override void CreateFrameBuffer()
        {

            // The ES3 API is fixed before any mode is tried, so all three attempts below request
            // the same API version.
            ContextRenderingApi = OpenTK.Graphics.GLVersion.ES3;

            try
            {
                Log.Verbose("MercuryEng", "Loading with high quality settings");

                /* DO NOT forget to specify DepthSize or you will end up not having a buffer to write depth to
                 * During rendering will cause explosions :D
                 */
                GraphicsMode = new OpenTK.Graphics.GraphicsMode(new ColorFormat(32), 24, 0, 4);
                base.CreateFrameBuffer();
                return;
            }
            catch (Exception ex)
            {
                Log.Verbose("MercuryEng", "{0}", ex);
            }

            try
            {
                Log.Verbose("MercuryEng", "Loading with default settings");
                // Second attempt, reached only if the first threw.
                GraphicsMode = OpenTK.Graphics.GraphicsMode.Default;
                base.CreateFrameBuffer();
                return;
            }
            catch (Exception ex)
            {
                Log.Verbose("MercuryEng", "{0}", ex);
            }

            try
            {
                Log.Verbose("MercuryEng", "Loading with custom Android settings (low mode)");
                // Last attempt, with every color, depth, stencil and sample value set to zero.
                GraphicsMode = new AndroidGraphicsMode(new OpenTK.Graphics.ColorFormat(0), 0, 0, 0, 0, false);
                base.CreateFrameBuffer();
                return;
            }
            catch (Exception ex)
            {
                Log.Verbose("MercuryEng", "{0}", ex);
            }

            // Reached only when all three attempts threw. Each failure has already been logged.
            throw new Exception("Can't load egl, aborting");
        }

        /// <summary>
        /// Update frame
        /// </summary>
        /// <param name="e">Time since last update.</param>
        protected override void OnUpdateFrame(FrameEventArgs e)
        {
            base.OnUpdateFrame(e);

            // e.Time is the time elapsed since the previous update.
            m_engCore.update(e.Time);
        }

        /// <summary>
        /// Render frame
        /// </summary>
        /// <param name="e">Time since last rendering</param>
        protected override void OnRenderFrame(FrameEventArgs e)
        {
            base.OnRenderFrame(e);

            m_engCore.render();

            // Presents the frame only after the core has finished drawing it.
            SwapBuffers();
        }

        public void creditAdWatch()
        {
            m_engCore.creditAdWatch();
        }
    }
}
