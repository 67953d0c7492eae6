/*
 * Plays levels end to end under xUnit. Each test opens a scene and moves the cube by setting
 * positions and by sending collision, trigger and click messages. It then checks velocities,
 * PlayerPrefs, the end screen, pause and which scene is active. Die and Win are the two ways these
 * tests end a run; Win waits 150 frames so the end screen's buttons exist to be clicked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelTests {

	/// <summary>
	/// The assembly attribute above turns off parallel runs for every test class, which all share
	/// the static engine, PlayerPrefs and, in the death test, Console.Out.
	/// </summary>
	public LevelTests () {
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
	}

	static MainCubeScript Hero () {
		return GameObject.Find ("Skin1").GetComponent<MainCubeScript> ();
	}

	static string Scene () {
		return SceneManager.GetActiveScene ().name;
	}

	static void Click (string name) {
		GameObject.Find (name).SendMessage ("OnClick", null);
	}

	static Collision2D Contact (GameObject wall, float x, float y) {
		return new Collision2D { gameObject = wall, contacts = new[] { new ContactPoint2D { point = new Vector2 (x, y) } } };
	}

	// The cube runs into a trigger tagged as the hazard, and a frame runs.
	static void Die (string tag) {
		// A fresh trigger named and tagged after the hazard, e.g. Spike or water.
		BoxCollider2D hazard = Scenes.Make<BoxCollider2D> (tag);
		hazard.tag = tag;
		Hero ().gameObject.SendMessage ("OnTriggerEnter2D", hazard);
		Engine.Frame ();
	}

	// The cube reaches the finish, and the end screen runs until its buttons show.
	static void Win () {
		Hero ().gameObject.SendMessage ("OnTriggerEnter2D", GameObject.Find ("Finish").GetComponent<Collider2D> ());
		Scenes.Frames (150);
	}

	[Fact]
	public void RunsJumpsOnlyWhenGroundedAndSizesTheCamera () {
		Scenes.Install ();
		SceneManager.LoadScene ("level1.2");
		Engine.Frame ();
		// Below the camera's start, so the camera stays there.
		GameObject.Find ("Skin1").transform.localPosition = new Vector3 (0f, -100f, 0f);
		// The ground sits 1.5 below the cube so the cube stands on it.
		GameObject.Find ("Ground").transform.localPosition = new Vector3 (0f, -101.5f, 0f);
		Engine.Frame ();
		MainCubeScript hero = Hero ();
		Assert.Equal ("1.2", MainCubeScript.levelNumber);
		Assert.Equal ("1", PlayerPrefs.GetString ("world"));
		Assert.Equal (25f, hero.rb.velocity.x);
		Camera camera = Camera.main;
		// 1080 screen pixels across must span 64 world units, and the bottom edge must sit at
		// -108.
		Assert.Equal (64f, camera.ScreenToWorldPoint (new Vector3 (1080f, 0f)).x - camera.ScreenToWorldPoint (Vector3.zero).x, 3);
		Assert.Equal (-108f, camera.ScreenToWorldPoint (Vector3.zero).y, 3);

		Input.Press (KeyCode.Space);
		Engine.Frame ();
		Engine.Frame ();
		// A grounded jump gives vertical speed 49 within two frames; with the cube moved up to 0
		// the camera must follow it up.
		Assert.Equal (49f, hero.rb.velocity.y, 3);
		hero.transform.localPosition = Vector3.zero;
		Engine.Frame ();
		Assert.True (camera.ScreenToWorldPoint (Vector3.zero).y > -108f);

		GameObject.Find ("Ground").SetActive (false);
		hero.rb.velocity = Vector2.zero;
		Engine.Frame ();
		Input.Press (KeyCode.Space);
		Engine.Frame ();
		Engine.Frame ();
		// With the ground off the cube is not grounded, so Space gives no jump.
		Assert.Equal (0f, hero.rb.velocity.y);
	}

	[Fact]
	public void WallsAheadTurnTheCubeAndStickyWallsHoldItWhileGrounded () {
		Scenes.Open ("level1.2");
		MainCubeScript hero = Hero ();
		GameObject wall = Scenes.Make ("Wall");
		// A contact at (0, -1) is below the cube and keeps the speed at 25; one at (1, 0) is ahead
		// and turns it to -25, with its y angle at 225.
		hero.gameObject.SendMessage ("OnCollisionEnter2D", Contact (wall, 0f, -1f));
		Engine.Frame ();
		Assert.Equal (25f, hero.rb.velocity.x);
		hero.gameObject.SendMessage ("OnCollisionEnter2D", Contact (wall, 1f, 0f));
		Engine.Frame ();
		Assert.Equal (-25f, hero.rb.velocity.x);
		Assert.Equal (225f, hero.transform.localEulerAngles.y, 3);

		wall.tag = "Sticky";
		foreach (string touch in new[] { "OnCollisionEnter2D", "OnCollisionStay2D" }) {
			// Running towards -x, a sticky wall at (-1, 0) is ahead: on Enter or Stay it holds the
			// cube at 0, and Exit lets it run at -25 again.
			hero.gameObject.SendMessage (touch, Contact (wall, -1f, 0f));
			Engine.Frame ();
			Assert.Equal (0f, hero.rb.velocity.x);
			hero.gameObject.SendMessage ("OnCollisionExit2D", Contact (wall, -1f, 0f));
			Engine.Frame ();
			Assert.Equal (-25f, hero.rb.velocity.x);
		}
		GameObject.Find ("Ground").SetActive (false);
		Engine.Frame ();
		// Ungrounded, a sticky Stay does not hold it.
		hero.gameObject.SendMessage ("OnCollisionStay2D", Contact (wall, -1f, 0f));
		Engine.Frame ();
		Assert.Equal (-25f, hero.rb.velocity.x);
	}

	[Fact]
	public void DeathCountsTakesALifeShowsTheEndScreenAndInterstitialsOnlyPastLevel15 () {
		// Output is captured to count Interstitial lines; restoring it in finally keeps later
		// output out of the StringWriter even when an assert throws.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try {
			Scenes.Sounds ();
			Scenes.Open ("level1.2");
			PlayerPrefs.SetInt ("Lives", 3);
			MainCubeScript hero = Hero ();
			Die ("Spike");
			Assert.Equal (1, PlayerPrefs.GetInt ("level1.2death"));
			Assert.Equal (2, PlayerPrefs.GetInt ("Lives"));
			Assert.False (SoundManager.Music.isPlaying);
			Assert.False (hero.GetComponent<Collider2D> ().enabled);
			Assert.False (GameObject.Find ("Ground").GetComponent<Collider2D> ().enabled);
			// The end screen is not up after 45 frames but is after 51, and the death is counted
			// only once.
			Scenes.Frames (45);
			Assert.False (hero.winLevel.activeSelf);
			Scenes.Frames (6);
			Assert.True (hero.winLevel.activeSelf);
			Assert.Equal (1, PlayerPrefs.GetInt ("level1.2death"));
			// No ad moment stored: both timers allow, but level 1.2 shows none.
			Assert.True (AdsManager.InterstitialAdsTimeRestored ());

			// The ads moment ahead: none. Water stops the cube and holds its fall to -1.
			Scenes.Open ("level2.1");
			AdsManager.SetAdsRestore (300);
			// A run of 25 with a fall of -30; water must zero the run and hold the fall at -1.
			Hero ().rb.velocity = new Vector2 (25f, -30f);
			Die ("water");
			Engine.Frame ();
			Assert.Equal (0f, Hero ().rb.velocity.x);
			Assert.Equal (-1f, Hero ().rb.velocity.y);
			Assert.True (AdsManager.InterstitialAdsTimeRestored ());

			// The ads moment past: one shows and sets the interstitial timer.
			Scenes.Open ("level2.1");
			AdsManager.SetAdsRestore (-1);
			Die ("Spike");
			Scenes.Frames (60);
			Assert.False (AdsManager.InterstitialAdsTimeRestored ());
		} finally {
			Console.SetOut (console);
		}
		// Of the three deaths only the last, with the ads moment past, may print it: exactly one
		// such line.
		Assert.Single (log.ToString ().Split ('\n'), line => line.Trim () == "Interstitial");
	}

	[Fact]
	public void CoinsScoreAndTheFinishCompletesTheLevel () {
		Scenes.Open ("level1.2");
		MainCubeScript hero = Hero ();
		GameObject.Find ("Coin").SendMessage ("OnTriggerEnter2D", hero.GetComponent<Collider2D> ());
		Engine.Frame ();
		Assert.Equal (1, hero.Score);
		Assert.Null (GameObject.Find ("Coin"));

		// Finishing must clear a stored death count of 3 to 0.
		PlayerPrefs.SetInt ("level1.2death", 3);
		Win ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Completed level1.2"));
		Assert.Equal (0, PlayerPrefs.GetInt ("level1.2death"));
		Assert.Null (GameObject.Find ("Skin1"));
		Assert.True (hero.winLevel.activeSelf);
	}

	[Fact]
	public void EndScreenShowsTheResultKeepsTheBestScoreAndGrowsTheStars () {
		Scenes.Open ("level1.2");
		LevelCanvas end = Hero ().winLevel.GetComponent<LevelCanvas> ();
		// A score of 2 lights two of the three stars and becomes the stored best; on level1.3 a
		// score of 1 lights one.
		Hero ().Score = 2;
		Win ();
		Assert.Equal ("completed", end.text.text);
		Assert.Equal ("2", end.textlvl.text);
		Assert.Equal (2, PlayerPrefs.GetInt ("Score level1.2"));
		Assert.Equal (82.89884f, end.stars.GetChild (0).localScale.x);
		Assert.Equal (82.89884f, end.stars.GetChild (1).localScale.x);
		Assert.Equal (0f, end.stars.GetChild (2).localScale.x);
		Assert.True (end.buttons.activeSelf);

		Scenes.Open ("level1.3");
		end = Hero ().winLevel.GetComponent<LevelCanvas> ();
		Hero ().Score = 1;
		Win ();
		Assert.Equal (82.89884f, end.stars.GetChild (0).localScale.x);
		Assert.Equal (0f, end.stars.GetChild (1).localScale.x);
		Assert.Equal (0f, end.stars.GetChild (2).localScale.x);

		Scenes.Open ("level1.2");
		end = Hero ().winLevel.GetComponent<LevelCanvas> ();
		// A death on level1.2 shows failed with only the death buttons, and the best score of 2
		// stays.
		Die ("Spike");
		Scenes.Frames (200);
		Assert.Equal ("failed", end.text.text);
		Assert.Equal (2, PlayerPrefs.GetInt ("Score level1.2"));
		Assert.True (end.buttons_dead.activeSelf);
		Assert.False (end.buttons.activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndDropsThePanelAndResumeLiftsIt () {
		Scenes.Open ("level1.2");
		PauseButton pause = GameObject.Find ("Pause").GetComponent<PauseButton> ();
		pause.OnClick ();
		Scenes.Frames (20);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (pause.pausecanv.activeSelf);
		Assert.Equal (0f, pause.pausecanv.transform.localPosition.y);

		Click ("Resume");
		Scenes.Frames (20);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (pause.pausecanv.activeSelf);

		// With the end screen up a click does nothing.
		Win ();
		pause.OnClick ();
		Engine.Frame ();
		Assert.Equal (1f, Time.timeScale);
		Assert.False (pause.pausecanv.activeSelf);
	}

	[Fact]
	public void HomeHidesTheEndScreenAndOpensTheWorldsFromAMenu () {
		Scenes.Open ("level2.3");
		GameObject end = Hero ().winLevel;
		Win ();
		Click ("MenuButton");
		Engine.Frame ();
		Assert.False (end.activeSelf);
		// Leaving level2.3 for the menu stores world 2 and FromMain 1 for the worlds screen.
		Assert.Equal ("2", PlayerPrefs.GetString ("world"));
		Assert.Equal (1, PlayerPrefs.GetInt ("FromMain"));
		Assert.Equal ("UI_worlds", Scene ());
	}

	[Fact]
	public void RestartReloadsTheLevelWhileLivesRemainAndThePauseMenuCostsALife () {
		Scenes.Open ("level1.2");
		PlayerPrefs.SetInt ("Lives", 2);
		MainCubeScript hero = Hero ();
		// R reloads level1.2 without costing a life: Lives is still 2 until the pause restart
		// takes one.
		Input.Press (KeyCode.R);
		Scenes.Frames (2);
		Assert.True (hero == null);
		Assert.Equal ("level1.2", Scene ());

		hero = Hero ();
		Click ("Pause");
		Engine.Frame ();
		Click ("PauseRestart");
		Scenes.Frames (2);
		Assert.Equal (1, PlayerPrefs.GetInt ("Lives"));
		Assert.True (hero == null);
		Assert.Equal ("level1.2", Scene ());

		// With 1 life left the pause restart spends it and opens UI_worlds instead of reloading.
		Click ("Pause");
		Engine.Frame ();
		Click ("PauseRestart");
		Engine.Frame ();
		Assert.Equal (0, PlayerPrefs.GetInt ("Lives"));
		Assert.Equal ("UI_worlds", Scene ());
	}

	[Fact]
	public void NextLevelStepsOnThroughTheWorldsAndHomeAfterTheLast () {
		Scenes.Open ("level1.2");
		Win ();
		Click ("NextButton");
		Engine.Frame ();
		Assert.Equal ("level1.3", Scene ());

		Scenes.Sounds ();
		Scenes.Open ("level1.10");
		Win ();
		Click ("NextButton");
		Engine.Frame ();
		Assert.Equal ("level2.1", Scene ());
		// Same object because Resources.Load returns what it cached for that path.
		Assert.Same (Resources.Load ("Sounds/uptap_music_level_2"), SoundManager.Music.clip);
		Assert.True (SoundManager.Music.isPlaying);

		// After the last level of world 4 the next button leads to UI_home.
		Scenes.Open ("level4.10");
		Win ();
		Click ("NextButton");
		Engine.Frame ();
		Assert.Equal ("UI_home", Scene ());
	}
}
