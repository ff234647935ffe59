// Stand-in for the Google Mobile Ads plug-in: no ad network, only the banner's shown state.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
	public interface IAdListener { }
	public interface IGoogleMobileAdsInterstitialClient { }

	public interface IGoogleMobileAdsBannerClient
	{
		bool isShown { get; }
		void ShowBannerView ();
		void HideBannerView ();
	}
}

namespace GoogleMobileAds.Android
{
	/// <summary>
	/// In this stub the listener is ignored, and showing or hiding only flips isShown; unlike the
	/// plug-in, no ad is requested or displayed.
	/// </summary>
	public class AndroidBannerClient (IAdListener listener) : IGoogleMobileAdsBannerClient
	{
		public bool isShown { get; private set; }
		public void ShowBannerView () => isShown = true;
		public void HideBannerView () => isShown = false;
	}

	public class AndroidInterstitialClient (IAdListener listener) : IGoogleMobileAdsInterstitialClient { }
}

namespace GoogleMobileAds.Api
{
	public class BannerView : IAdListener
	{
		public readonly IGoogleMobileAdsBannerClient client;
		public BannerView () => client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(this);
		public void Show () => client.ShowBannerView();
		public void Hide () => client.HideBannerView();
	}
}
