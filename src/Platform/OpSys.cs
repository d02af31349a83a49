using System.IO;
using Android.Content;
using Cluster;

namespace Platform
{
    /// <summary>
    /// The game's access to the device: assets, private files, fonts, web pages and ads, all
    /// through the Android context that ClusterDroid keeps.
    /// </summary>
    public static class OpSys
    {
        // density that font sizes are multiplied by
        public static float m_fontScale = 1.0f;

        public static void SetFontScale(float scale)
        {
            m_fontScale = scale;
        }

        public static string GetTextAsset(string path)
        {
            using (StreamReader reader = new StreamReader(ClusterDroid.m_engContext.Assets.Open(path)))
            {
                return reader.ReadToEnd();
            }
        }

        public static void SaveText(string name, string text)
        {
            File.WriteAllText(Path.Combine(ClusterDroid.m_engContext.FilesDir.AbsolutePath, name), text);
        }

        /// <summary>
        /// Null when the file has never been saved.
        /// </summary>
        public static string LoadText(string name)
        {
            string path = Path.Combine(ClusterDroid.m_engContext.FilesDir.AbsolutePath, name);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public static void OpenWebPage(string url)
        {
            ClusterDroid.m_engContext.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
        }

        public static void ShowInterstitialAd()
        {
            ((MainActivity)ClusterDroid.m_engContext).m_interstitial.Show();
        }

        public static bool IsInterstitialLoaded()
        {
            return ((MainActivity)ClusterDroid.m_engContext).m_interstitial.IsLoaded;
        }
    } // OpSys
} // namespace
