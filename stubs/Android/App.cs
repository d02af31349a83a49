// Stand-in for Android's activities and the program that starts them (Android cannot be had
// here): only the members the project calls. Main starts the activity marked MainLauncher, calls
// its OnCreate and brings up the game view it was given. The settings are environment variables.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using OpenTK.Platform.Android;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        internal View m_contentView;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        internal void PerformCreate()
        {
            OnCreate(null);
        }

        public void SetContentView(View view)
        {
            m_contentView = view;
        }
    }
}

namespace Android.Runtime
{
    public static class Launcher
    {
        public static int WindowWidth { get { return int.Parse(setting("CLUSTER_WIDTH", "540"), CultureInfo.InvariantCulture); } }
        public static int WindowHeight { get { return int.Parse(setting("CLUSTER_HEIGHT", "960"), CultureInfo.InvariantCulture); } }
        public static float Density { get { return float.Parse(setting("CLUSTER_DENSITY", "1.5"), CultureInfo.InvariantCulture); } }
        public static string AssetsFolder { get { return setting("CLUSTER_ASSETS", Path.Combine(Path.GetDirectoryName(typeof(Launcher).Assembly.Location), "assets")); } }
        public static string FilesFolder
        {
            get { return setting("CLUSTER_FILES", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cluster", "files")); }
        }

        static string setting(string name, string byDefault)
        {
            return Environment.GetEnvironmentVariable(name) ?? byDefault;
        }

        public static void Main(string[] args)
        {
            Type main = Assembly.GetExecutingAssembly().GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity activity = (Activity)Activator.CreateInstance(main);
            activity.PerformCreate();
            // returns when the view's window closes
            ((AndroidGameView)activity.m_contentView).BringUp();
        }
    }
}
