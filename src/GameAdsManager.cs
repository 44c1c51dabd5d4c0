/// <summary>
/// The game's side of AdsManager: starts it and follows its events, so that isShowingAds is true
/// while an interstitial is up.
/// </summary>
public static class GameAdsManager {
	private static bool isListening = false;

	public static bool isShowingAds {
		get;
		private set;
	}

	/// <summary>
	/// Called on every load of the game scene; AdsManager is started and followed only once.
	/// </summary>
	public static void Init() {
		if (!AdsManager.isInited) {
			AdsManager.InitAds();
		}
		if (!isListening) {
			isListening = true;
			AdsManager.AdsLoadSuccessEvent += OnAdsLoadSuccess;
			AdsManager.AdsCloseEvent += OnAdsEnd;
			AdsManager.AdsLoadFailEvent += OnAdsEnd;
		}
	}

	public static void GameOver() {
		AdsManager.ShowInterstitial();
	}

	private static void OnAdsLoadSuccess(string adsType) {
		if (adsType == AdsManager.interstitialType) {
			isShowingAds = true;
		}
	}

	private static void OnAdsEnd(string adsType) {
		if (adsType == AdsManager.interstitialType) {
			isShowingAds = false;
		}
	}
}
