// Stand-in for the ad service's SDK (not rebuilt here): a smart banner's height, and an
// interstitial that is loaded after a load request and whose Show plays nothing, prints one
// line and reports the ad closed at once.
using System;
using Android.Content;

namespace Android.Gms.Ads
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize(50);
        readonly int m_heightDp;

        AdSize(int heightDp)
        {
            m_heightDp = heightDp;
        }

        public int GetHeightInPixels(Context context)
        {
            return (int)(m_heightDp * context.Resources.DisplayMetrics.Density);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public abstract class AdListener
    {
        public virtual void OnAdClosed()
        {
        }
    }

    public class InterstitialAd
    {
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public InterstitialAd(Context context)
        {
        }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
        }

        public void Show()
        {
            if (!IsLoaded)
            {
                return;
            }
            IsLoaded = false;
            Console.WriteLine("Interstitial ad shown (stand-in: nothing plays)");
            AdListener?.OnAdClosed();
        }
    }
}
