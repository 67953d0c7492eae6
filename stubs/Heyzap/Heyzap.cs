// Stand-in for the Heyzap ad SDK: there is no ad network here, so no ad is ever available or shown.
// Report lets a test's own call hand the kept listener a state, as the network would after a video.
namespace Heyzap {

	public static class HZIncentivizedAd {
		public delegate void AdDisplayListener (string adState, string adTag);

		static AdDisplayListener listener;

		public static bool IsAvailable () {
			return false;
		}

		public static void Show () {
		}

		public static void SetDisplayListener (AdDisplayListener displayListener) {
			listener = displayListener;
		}

		/// <summary>
		/// Host, for a test's own call: hands the state to the kept listener.
		/// </summary>
		public static void Report (string adState, string adTag) {
			if (listener != null) {
				listener (adState, adTag);
			}
		}
	}

	public static class HZInterstitialAd {
		public static void Show () {
		}
	}
}
