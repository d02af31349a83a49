// Stand-in for Android's context, resources, assets, logging, intents and files (Android cannot
// be had here): only the members the project calls. Assets are read from the assets folder and
// private files kept in the files folder that the launcher's settings name.
using System;
using System.IO;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
    public class Context
    {
        public Resources Resources { get; } = new Resources();
        public AssetManager Assets { get; } = new AssetManager();

        public Java.IO.File FilesDir
        {
            get
            {
                Directory.CreateDirectory(Launcher.FilesFolder);
                return new Java.IO.File(Launcher.FilesFolder);
            }
        }

        // No browser here: the address asked for is printed
        public void StartActivity(Intent intent)
        {
            Console.WriteLine("Opening web page: {0}", intent.Data);
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public string Action { get; }
        public Android.Net.Uri Data { get; }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { Density = Launcher.Density, ScaledDensity = Launcher.Density };
    }

    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(Launcher.AssetsFolder, fileName));
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density;
        public float ScaledDensity;
    }

    public static class Log
    {
        public static void Verbose(string tag, string format, params object[] args)
        {
            Console.WriteLine(tag + ": " + string.Format(format, args));
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string m_text;

        Uri(string text)
        {
            m_text = text;
        }

        public static Uri Parse(string text)
        {
            return new Uri(text);
        }

        public override string ToString()
        {
            return m_text;
        }
    }
}

namespace Java.IO
{
    public class File
    {
        public string AbsolutePath { get; }

        public File(string path)
        {
            AbsolutePath = Path.GetFullPath(path);
        }
    }
}
