/*
 * Tests the lives counter, the restore timer, the no-lives popup, the rewarded video and the level
 * buttons. Open starts from empty PlayerPrefs with world 1, a chosen lives count and a restore
 * moment stored as six ints, then opens a scene. Bare builds a scene with only the Timer, the
 * Skin1-2 animator and the chosen labels, to show the Timer works without the rest. Moment reads
 * the stored restore time back.
 */
using System;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LivesTests {

	public LivesTests () {
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
	}

	// A fresh start: world 1, the given lives (null: none stored), a restore moment seconds from now as
	// SetDateRestore stores it, then the scene.
	static void Open (string scene, int? lives, double seconds = 90, int fromMain = 0) {
		// Reset again because one test opens several scenes, and each must start from empty
		// PlayerPrefs.
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetString ("world", "1");
		PlayerPrefs.SetInt ("FromMain", fromMain);
		if (lives != null) {
			PlayerPrefs.SetInt ("Lives", lives.Value);
		}
		// Stored to the whole second, so the fraction of a second in DateTime.Now is dropped.
		DateTime at = DateTime.Now.AddSeconds (seconds);
		PlayerPrefs.SetInt ("resyear", at.Year);
		PlayerPrefs.SetInt ("resmonth", at.Month);
		PlayerPrefs.SetInt ("resday", at.Day);
		PlayerPrefs.SetInt ("reshour", at.Hour);
		PlayerPrefs.SetInt ("resminute", at.Minute);
		PlayerPrefs.SetInt ("ressecond", at.Second);
		Scenes.Open (scene);
	}

	// A scene with the Timer and its idle skin but only the given labels, started as the game first is,
	// with no lives labels from an earlier scene.
	static void Bare (params string[] labels) {
		Engine.Reset ();
		// The static label references are cleared, since they would still point at labels of the
		// scene opened before.
		Timer.txtlives = Timer.txtlives2 = null;
		Scenes.Make<Timer> ("Timer");
		Scenes.Make<Animator> ("Skin1-2");
		foreach (string label in labels) {
			Scenes.Make<Text> (label);
		}
		Engine.Frame ();
	}

	// 90 s ahead, stored to the whole second and read a few milliseconds later.
	static readonly string[] Countdown = { "01:30", "01:29", "01:28" };

	static string Text (string name) {
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	static float PanelX () {
		return GameObject.Find ("CloseTimer").transform.localPosition.x;
	}

	static GameObject PopUp () {
		return GameObject.Find ("Canvas").transform.GetChild (0).gameObject;
	}

	static NoLives Canvas () {
		return GameObject.Find ("Canvas").GetComponent<NoLives> ();
	}

	static DateTime Moment () {
		// Every part must have been stored: a missing one reads 0, and DateTime throws on a year,
		// month or day of 0.
		return new DateTime (PlayerPrefs.GetInt ("resyear"), PlayerPrefs.GetInt ("resmonth"), PlayerPrefs.GetInt ("resday"),
			PlayerPrefs.GetInt ("reshour"), PlayerPrefs.GetInt ("resminute"), PlayerPrefs.GetInt ("ressecond"));
	}

	[Fact]
	public void StartStoresAndShowsClampedLivesAndLosingTheLastStoresTheRestoreMoment () {
		Open ("UI_home", null);
		// No stored lives start at 5; 9 is cut to 5 and -2 raised to 0. The panel sits at x 10
		// with lives and at -300 without.
		Assert.Equal (5, PlayerPrefs.GetInt ("Lives"));
		Assert.Equal ("5", Text ("textLives"));
		Assert.Equal ("5", Text ("textLives2"));
		Assert.Equal (10f, PanelX ());

		Open ("UI_home", 9);
		Assert.Equal (5, PlayerPrefs.GetInt ("Lives"));
		Assert.Equal ("5", Text ("textLives"));
		Open ("UI_home", -2);
		Assert.Equal (0, PlayerPrefs.GetInt ("Lives"));
		Assert.Equal ("0", Text ("textLives2"));
		Assert.Equal (-300f, PanelX ());
		// Without the timer panel or the first lives label.
		PlayerPrefs.SetInt ("Lives", 3);
		Bare ("textLives2");
		Assert.Equal ("3", Text ("textLives2"));

		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("Lives", 1);
		Timer.SetDateRestore ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Lives"));
		// Losing the last life stores a moment about 180 s ahead; the range allows for
		// whole-second storage and run time.
		Assert.InRange ((Moment () - DateTime.Now).TotalSeconds, 177, 181);
	}

	[Fact]
	public void WithNoLivesTheCountdownShowsAndOnceDueLivesRefillAndThePanelShuts () {
		Open ("UI_home", 0, 90);
		Assert.Contains (Text ("textTimer"), Countdown);
		Assert.Equal (Text ("textTimer"), Text ("textTimer2"));
		Assert.Equal ("0", Text ("textLives"));
		Assert.Equal (-300f, PanelX ());
		// Without the lives labels and the panel, the countdown runs, and the refill comes with only the
		// second label.
		Bare ("textTimer");
		Assert.Contains (Text ("textTimer"), Countdown);

		// A moment 5 s past refills to 5 within a frame, and 800 frames later the panel is at x
		// 10.
		Open ("UI_home", 0, -5);
		Engine.Frame ();
		Assert.Equal (5, PlayerPrefs.GetInt ("Lives"));
		Assert.Equal ("5", Text ("textLives"));
		Assert.Equal ("5", Text ("textLives2"));
		for (int i = 0; i < 800; i++) {
			Engine.Frame ();
		}
		Assert.Equal (10f, PanelX ());
		PlayerPrefs.SetInt ("Lives", 0);
		// Bare leaves PlayerPrefs as they are, so the past moment stored by the last Open refills
		// lives again, shown in the only label.
		Bare ("textLives2");
		Assert.Equal ("5", Text ("textLives2"));
	}

	[Fact]
	public void NoLivesPopupOpensOnWorldsWithTheLivesTextUnlessFromAMenuAndTheLivesButtonOpensItUnlessFull () {
		Open ("UI_worlds", 2);
		Transform window = PopUp ().transform.GetChild (1);
		Assert.True (PopUp ().activeSelf);
		// The window starts below scale 1 and has grown to 1 after 60 frames.
		Assert.True (window.localScale.x < 1f);
		for (int i = 0; i < 60; i++) {
			Engine.Frame ();
		}
		Assert.Equal (1f, window.localScale.x);
		Assert.Equal ("Restore lives?", Text ("YouDontHave"));
		// +3 here, with 2 lives held; with 0 lives it reads +5.
		Assert.Equal ("+3", Text ("AdsText"));
		Canvas ().CloseClick ();
		Assert.False (PopUp ().activeSelf);
		PlusLives plus = GameObject.Find ("PlusLives").GetComponent<PlusLives> ();
		plus.OnClick ();
		Assert.True (PopUp ().activeSelf);
		Canvas ().CloseClick ();
		PlayerPrefs.SetInt ("Lives", 5);
		// At 5 lives the lives button leaves the popup shut.
		plus.OnClick ();
		Assert.False (PopUp ().activeSelf);

		Open ("UI_worlds", 0);
		Assert.True (PopUp ().activeSelf);
		Assert.Equal ("You haven't\nenough lives", Text ("YouDontHave"));
		Assert.Equal ("+5", Text ("AdsText"));

		Open ("UI_worlds", 2, fromMain: 1);
		// Coming from a menu keeps the popup shut once and clears FromMain; UI_home does not show
		// it even with 0 lives.
		Assert.False (PopUp ().activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("FromMain"));
		Open ("UI_home", 0);
		Assert.False (PopUp ().activeSelf);
	}

	[Fact]
	public void ACompletedVideoRefillsLivesShutsThePopupAndHoldsAdsBack () {
		Open ("UI_worlds", 0);
		Canvas ().ClickVideo ();
		// An incomplete video changes nothing; a complete one refills to 5, updates both labels,
		// shuts the popup and makes AdsTimeRestored false.
		HZIncentivizedAd.Report ("incentivized_result_incomplete", "");
		Assert.Equal (0, PlayerPrefs.GetInt ("Lives"));
		Assert.Equal ("0", Text ("textLives"));
		Assert.True (PopUp ().activeSelf);
		Assert.True (AdsManager.AdsTimeRestored ());

		HZIncentivizedAd.Report ("incentivized_result_complete", "");
		Assert.Equal (5, PlayerPrefs.GetInt ("Lives"));
		Assert.Equal ("5", Text ("textLives"));
		Assert.Equal ("5", Text ("textLives2"));
		Assert.False (PopUp ().activeSelf);
		Assert.False (AdsManager.AdsTimeRestored ());
	}

	[Fact]
	public void LevelButtonOpensThePopupWithNoLivesElseLoadsItsLevel () {
		Open ("UI_worlds", 0, fromMain: 1);
		ButtonLevel button = GameObject.Find ("Level1").GetComponent<ButtonLevel> ();
		// With 0 lives the button opens the popup and stays on UI_worlds; with 3 it loads
		// level1.1.
		button.onClick ();
		Engine.Frame ();
		Assert.True (PopUp ().activeSelf);
		Assert.Equal ("UI_worlds", SceneManager.GetActiveScene ().name);

		Open ("UI_worlds", 3, fromMain: 1);
		GameObject.Find ("Level1").GetComponent<ButtonLevel> ().onClick ();
		Engine.Frame ();
		Assert.Equal ("level1.1", SceneManager.GetActiveScene ().name);
	}
}
