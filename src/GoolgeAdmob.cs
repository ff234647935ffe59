using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shows the ads banner at start, unless the ads were removed.
/// </summary>
public class GoolgeAdmob : MonoBehaviour
{
	public static BannerView bannerView;

	void Start ()
	{
		if (PlayerPrefs.GetInt ("remove_ads", 0) == 0) {
			bannerView = new BannerView ();
			bannerView.Show ();
		}
	}
}
