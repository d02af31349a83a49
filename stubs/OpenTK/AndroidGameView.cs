// Stand-in for Xamarin's OpenTK AndroidGameView (Android cannot be had here): the view hands on
// to OpenTK's GameWindow, a desktop GL context from Mesa that runs the ES calls and shaders.
// The frame loop calls OnUpdateFrame and OnRenderFrame until the window closes, and the left
// mouse button's down, move and up arrive as touches at pixel positions.
using System;
using System.Drawing;
using Android.Content;
using Android.Runtime;
using Android.Views;
using OpenTK.Graphics;
using OpenTK.Input;

namespace OpenTK.Graphics
{
    public enum GLVersion
    {
        ES1 = 1,
        ES2 = 2,
        ES3 = 3,
    }
}

namespace OpenTK.Platform.Android
{
    public class AndroidGraphicsMode : GraphicsMode
    {
        public AndroidGraphicsMode(ColorFormat color, int depth, int stencil, int samples, int buffers, bool stereo)
            : base(color, depth, stencil, samples, 0, buffers, stereo)
        {
        }
    }

    public class AndroidGameView : View
    {
        GameWindow m_window;

        // Mesa's desktop context takes the ES calls whatever version is asked for
        public GLVersion ContextRenderingApi { get; set; }
        public GraphicsMode GraphicsMode { get; set; }
        public Size Size { get { return m_window.ClientSize; } }

        public AndroidGameView(Context context) : base(context)
        {
        }

        protected virtual void CreateFrameBuffer()
        {
            m_window = new GameWindow(Launcher.WindowWidth, Launcher.WindowHeight, GraphicsMode ?? GraphicsMode.Default, "Cluster");
            m_window.MakeCurrent();
        }

        internal void BringUp()
        {
            CreateFrameBuffer();
            OnLoad(EventArgs.Empty);
        }

        protected virtual void OnLoad(EventArgs e)
        {
        }

        protected virtual void OnResize(EventArgs e)
        {
        }

        protected virtual void OnUpdateFrame(FrameEventArgs e)
        {
        }

        protected virtual void OnRenderFrame(FrameEventArgs e)
        {
        }

        public void SwapBuffers()
        {
            m_window.SwapBuffers();
        }

        void touch(MotionEventActions action, int x, int y)
        {
            long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            DispatchTouchEvent(MotionEvent.Obtain(now, now, action, x, y, 0));
        }

        public void Run(double updatesPerSecond)
        {
            m_window.UpdateFrame += (s, e) => { RunPosted(); OnUpdateFrame(e); };
            m_window.RenderFrame += (s, e) => OnRenderFrame(e);
            m_window.Resize += (s, e) => OnResize(EventArgs.Empty);
            m_window.MouseDown += (s, e) => { if (e.Button == MouseButton.Left) touch(MotionEventActions.Down, e.X, e.Y); };
            m_window.MouseMove += (s, e) => { if (e.Mouse.LeftButton == ButtonState.Pressed) touch(MotionEventActions.Move, e.X, e.Y); };
            m_window.MouseUp += (s, e) => { if (e.Button == MouseButton.Left) touch(MotionEventActions.Up, e.X, e.Y); };
            m_window.Run(updatesPerSecond, updatesPerSecond);
        }
    }
}
