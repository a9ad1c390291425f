// Stand-in for the ad plugin's Admob class, not its code: no network; asked to show an
// interstitial, it says that one would show now.
using UnityEngine;

namespace admob
{
	public class Admob
	{
		public static void showInterstitial()
		{
			Debug.Log("Ad: an interstitial would show now");
		}
	}
}
