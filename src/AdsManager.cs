using UnityEngine;

/// <summary>
/// Counts the interstitial requests of the screens and shows an interstitial on every third one;
/// one instance is kept across scenes.
/// </summary>
public class AdsManager : MonoBehaviour {
	public static AdsManager Instance;
	private int requestCounter;

	void Awake () {
		if (Instance != null) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void showInterstitialAdsInCounter () {
		requestCounter++;
		if (requestCounter % 3 == 0) {
			admob.Admob.showInterstitial ();
		}
	}
}
