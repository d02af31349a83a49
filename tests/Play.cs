using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Threading;
using Android.Runtime;
using Android.Views;
using Cluster;
using Engine;
using Game;
using OpenTK;
using OpenTK.Graphics.ES30;
using OpenTK.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cluster.Tests
{
    /// <summary>
    /// The one game of this process, started as a player starts it: the launcher runs the main
    /// activity and its view's frame loop on a thread of its own. Work for the game runs on that
    /// thread between frames, and taps go to the view as touches.
    /// </summary>
    public static class Play
    {
        public static readonly string FilesFolder = Path.Combine(Path.GetTempPath(), "cluster-tests-" + Guid.NewGuid().ToString("N"));
        static MainActivity s_activity;
        static Thread s_loop;

        static Play()
        {
            Environment.SetEnvironmentVariable("CLUSTER_FILES", FilesFolder);
            Exception failure = null;
            s_loop = new Thread(() =>
            {
                try { Launcher.Main(new string[0]); }
                catch (Exception e) { failure = e; }
            });
            s_loop.IsBackground = true;
            s_loop.Start();
            DateTime limit = DateTime.Now.AddSeconds(60);
            while (s_activity == null || s_activity.m_view.m_engCore == null)
            {
                if (failure != null) throw new Exception("The game did not start", failure);
                if (DateTime.Now > limit) throw new TimeoutException("The game did not start");
                Thread.Sleep(50);
                s_activity = ClusterDroid.m_engContext as MainActivity;
            }
            Frames(1);
        }

        public static MainActivity Activity { get { return s_activity; } }
        public static ModeGaCL Mode { get { return Eng.m_game.m_gaclMode; } }

        public static T Run<T>(Func<T> work)
        {
            if (Thread.CurrentThread == s_loop)
            {
                return work();
            }
            T result = default(T);
            Exception failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                s_activity.m_view.Post(() =>
                {
                    try { result = work(); }
                    catch (Exception e) { failure = e; }
                    done.Set();
                });
                if (!done.Wait(TimeSpan.FromSeconds(30))) throw new TimeoutException("No frame ran the work");
            }
            if (failure != null) throw new Exception("Failed on the game's thread", failure);
            return result;
        }

        public static void Run(Action work)
        {
            Run(() => { work(); return 0; });
        }

        // waits for n frames of the loop
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Run(() => { });
            }
        }

        public static void Touch(MotionEventActions action, int x, int y)
        {
            Run(() => s_activity.m_view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, x, y, 0)));
            Frames(4);
        }

        public static void Tap(int x, int y)
        {
            Touch(MotionEventActions.Down, x, y);
            Touch(MotionEventActions.Up, x, y);
        }

        public static void Tap(Rect r)
        {
            Tap(r.x + r.w / 2, r.y + r.h / 2);
        }

        // the window resized as a user resizes it
        public static void Resize(int w, int h)
        {
            Run(() => ((GameWindow)typeof(AndroidGameView).GetField("m_window", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s_activity.m_view)).ClientSize = new Size(w, h));
            for (int i = 0; i < 200 && Run(() => Eng.m_viewportWidth != w || Eng.m_viewportHeight != h); i++)
            {
                Thread.Sleep(10);
            }
        }

        // what the game prints while the action runs
        public static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try { action(); }
            finally { Console.SetOut(console); }
            return printed.ToString();
        }

        public static void Use(ModeBase mode)
        {
            Run(() => Eng.m_game.m_currentMode = mode);
        }

        // private state of the game mode, read and written as its own code does
        public static T Get<T>(string field)
        {
            return Run(() => (T)typeof(ModeGaCL).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Mode));
        }

        public static void Set(string field, object value)
        {
            Run(() => typeof(ModeGaCL).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Mode, value));
        }

        public static object Call(string method, params object[] args)
        {
            return Run(() => typeof(ModeGaCL).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Mode, args));
        }

        public static List<Cntl> Controls(CntlGroup group)
        {
            return (List<Cntl>)typeof(CntlGroup).GetField("m_controls", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(group);
        }

        public static CntlButton[] ViewButtons { get { return Get<CntlButton[]>("m_viewButtons"); } }
        public static CntlButton[] ShipButtons { get { return Get<CntlButton[]>("m_shipButtons"); } }
        public static CntlButton[] BuyAmountButtons { get { return Get<CntlButton[]>("m_buyAmountButtons"); } }
        public static CntlButton[] EventButtons { get { return Get<CntlButton[]>("m_eventButtons"); } }
        public static double Money { get { return Get<double>("m_curMoney"); } }
        public static double[] Dps { get { return Get<double[]>("m_shipDPS"); } }
        public static int[] Counts { get { return Get<int[]>("m_shipCounts"); } }

        // money and the time it was last brought up to date, read in one frame
        public static double[] MoneyAt()
        {
            return Run(() => new double[] { Money, Get<long>("m_lastUpdateMS") });
        }

        // buys a batch of the ship through the buttons, with the money to pay for it
        public static void Buy(int ship, int batch)
        {
            Set("m_curMoney", Money + 1e7);
            Tap(Array.Find(BuyAmountButtons, b => b.m_id == batch).m_rect);
            Tap(ShipButtons[ship].m_rect);
        }
        public static string SavedText { get { return File.ReadAllText(Path.Combine(FilesFolder, "gacldat.dat")); } }

        /// <summary>
        /// A hard reset, the dialogs closed and the Ships tab shown.
        /// </summary>
        public static void Fresh()
        {
            Run(() =>
            {
                Eng.m_game.m_currentMode = Mode;
                Set("m_showLevel", false);
                Set("m_ppChoice", false);
                Set("m_settingMode", false);
                Set("m_adBonusTime", 0L);
                Call("reset", true);
                Call("viewAction", ViewButtons[0]);
                Get<System.Collections.IList>("m_clickList").Clear();
            });
        }

        /// <summary>
        /// Renders a frame and reads it back, top row first.
        /// </summary>
        public static Screen Shot()
        {
            return Run(() =>
            {
                Core.Instance.render();
                Screen s = new Screen(Eng.m_viewportWidth, Eng.m_viewportHeight);
                GL.ReadPixels(0, 0, s.m_width, s.m_height, PixelFormat.Rgba, PixelType.UnsignedByte, s.m_pixels);
                return s;
            });
        }
    }

    public class Screen
    {
        public int m_width;
        public int m_height;
        public byte[] m_pixels;

        public Screen(int w, int h)
        {
            m_width = w;
            m_height = h;
            m_pixels = new byte[w * h * 4];
        }

        // the red, green and blue of the pixel x, y from the top-left corner
        public int[] rgb(int x, int y)
        {
            int i = ((m_height - 1 - y) * m_width + x) * 4;
            return new int[] { m_pixels[i], m_pixels[i + 1], m_pixels[i + 2] };
        }

        // white or grey at or above the level, where the background is black and dark blue
        public bool bright(int x, int y, int level = 150)
        {
            int[] c = rgb(x, y);
            return c[0] > level && c[1] > level && c[2] > level;
        }

        public int countBright(Rect r, int level = 150)
        {
            int n = 0;
            for (int y = r.y; y < r.ey; y++)
                for (int x = r.x; x < r.ex; x++)
                    if (bright(x, y, level)) n++;
            return n;
        }
    }
}
