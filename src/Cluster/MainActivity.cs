using Android.App;
using Android.Gms.Ads;
using Android.OS;

namespace Cluster
{
    /// <summary>
    /// Starts the game view above the ad banner and keeps an interstitial ad ready; a watched ad
    /// is credited to the game.
    /// </summary>
    [Activity(Label = "Cluster", MainLauncher = true)]
    public class MainActivity : Activity
    {
        public ClusterDroid m_view;
        public InterstitialAd m_interstitial;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            m_view = new ClusterDroid(this, AdSize.SmartBanner.GetHeightInPixels(this));
            SetContentView(m_view);

            m_interstitial = new InterstitialAd(this);
            m_interstitial.AdListener = new AdClosedListener(this);
            m_interstitial.LoadAd(new AdRequest.Builder().Build());
        }

        class AdClosedListener : AdListener
        {
            MainActivity m_activity;

            public AdClosedListener(MainActivity activity)
            {
                m_activity = activity;
            }

            public override void OnAdClosed()
            {
                m_activity.m_view.creditAdWatch();
                m_activity.m_interstitial.LoadAd(new AdRequest.Builder().Build());
            }
        }
    } // MainActivity
} // namespace
