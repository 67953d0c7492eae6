using System;
using UnityEngine;

/// <summary>
/// Ad timers: each stores in PlayerPrefs the moment from which its ads may show again.
/// </summary>
public class AdsManager {

	public static void SetAdsRestore (int seconds) {
		SetRestore ("AdsRestore", seconds);
	}

	public static void SetInterstitialAdsRestore (int seconds) {
		SetRestore ("InterstitialAdsRestore", seconds);
	}

	public static bool AdsTimeRestored () {
		return TimeRestored ("AdsRestore");
	}

	public static bool InterstitialAdsTimeRestored () {
		return TimeRestored ("InterstitialAdsRestore");
	}

	static void SetRestore (string key, int seconds) {
		PlayerPrefs.SetString (key, DateTime.Now.AddSeconds (seconds).ToBinary ().ToString ());
	}

	// True when no moment is stored or it has passed.
	static bool TimeRestored (string key) {
		if (!PlayerPrefs.HasKey (key)) {
			return true;
		}
		return DateTime.FromBinary (Convert.ToInt64 (PlayerPrefs.GetString (key))) <= DateTime.Now;
	}
}
