// Stand-in for Google Mobile Ads: an interstitial loads at once, and showing it closes it at once.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> AdClosed;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
		public void Destroy() { loaded = false; }
	}
}
