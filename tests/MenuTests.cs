/*
 * Tests for the home, settings and world-select menus that drive scenes through a test harness and
 * check the resulting objects, audio sources and saved preferences. Scenes.Open loads a scene,
 * Engine.Frame advances one frame, and Scenes.Shown gives a string that is compared against
 * space-separated object names. PlayerPrefs carries progress, mute choices and the current world
 * between scenes, so each test seeds the keys it needs before opening a scene. Static SoundManager
 * fields expose the shared audio sources that the assertions inspect.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {

	/// <summary>
	/// xUnit builds a new instance for each fact, so this runs before every test and keeps earlier
	/// engine state or saved progress from reaching it.
	/// </summary>
	public MenuTests () {
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
	}

	/// <summary>
	/// GameObject.Find only sees active objects, so the named object must be active in the loaded
	/// scene.
	/// </summary>
	static T Find<T> (string name) {
		return GameObject.Find (name).GetComponent<T> ();
	}

	/// <summary>
	/// Lists every effect source but leaves out Music, so the mute tests can check effects and
	/// music separately.
	/// </summary>
	static AudioSource[] Effects () {
		return new[] { SoundManager.Jump1, SoundManager.Jump2, SoundManager.Jump3, SoundManager.Click, SoundManager.Coin,
			SoundManager.Death, SoundManager.Lose, SoundManager.Teleport, SoundManager.Tramp, SoundManager.Victory,
			SoundManager.Door, SoundManager.Arrow, SoundManager.IceFall1, SoundManager.IceFall2, SoundManager.IceFall3,
			SoundManager.BoxHit, SoundManager.Drowning, SoundManager.Ouch };
	}

	[Fact]
	public void HomeBackgroundShowsTheFurthestWorld () {
		PlayerPrefs.SetInt ("Completed level2.10", 1);
		Scenes.Open ("UI_home");
		Assert.Equal ("Bg3", Scenes.Shown ("Bg"));

		// The second half needs a fresh start inside the same test, so the constructor's reset is
		// repeated here.
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		Scenes.Open ("UI_home");
		Assert.Equal ("Bg1", Scenes.Shown ("Bg"));
	}

	[Fact]
	public void PlayStoresWorldOneWhenEmptyAndOpensWorlds () {
		PlayerPrefs.SetString ("world", "3");
		Scenes.Open ("UI_home");
		Find<ButtonPlay> ("Play").Play ();
		Engine.Frame ();
		Assert.Equal ("3", PlayerPrefs.GetString ("world"));
		Assert.Equal ("UI_worlds", SceneManager.GetActiveScene ().name);

		// UI_worlds clears FromMain as it starts.
		Scenes.Open ("UI_home");
		// An empty world string is expected to fall back to "1" when Play is pressed.
		PlayerPrefs.SetString ("world", "");
		Find<ButtonPlay> ("Play").Play ();
		Engine.Frame ();
		Assert.Equal ("1", PlayerPrefs.GetString ("world"));
		Assert.Equal (1, PlayerPrefs.GetInt ("FromMain"));
		Assert.Equal ("UI_worlds", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void SettingsClickSlidesThePanelInAndBack () {
		Scenes.Install ();
		// Loads the scene by hand instead of using Scenes.Open so the two button sprites can be
		// read right after the first frame, before Settings changes its image.
		SceneManager.LoadScene ("UI_home");
		Engine.Frame ();
		Sprite home = Find<SpriteRenderer> ("btnHome").sprite, sett = Find<SpriteRenderer> ("btnSett").sprite;
		Engine.Frame ();
		Settings settings = Find<Settings> ("Settings");
		Image image = settings.GetComponent<Image> ();
		Transform logo = GameObject.Find ("Logo").transform, panel = GameObject.Find ("MoveSett").transform;
		float logoX = logo.localPosition.x, panelX = panel.localPosition.x;

		settings.SettingsClick ();
		Engine.Frame ();
		// After one frame the panel is still moving: it has left its start position but has not
		// yet reached the logo's.
		Assert.True (panel.localPosition.x < panelX && panel.localPosition.x > logoX);
		// After 30 frames the panel and logo have swapped x positions, and the settings image
		// shows the home sprite.
		Scenes.Frames (30);
		Assert.Equal (logoX, panel.localPosition.x);
		Assert.Equal (panelX, logo.localPosition.x);
		Assert.Same (home, image.sprite);

		settings.SettingsClick ();
		Scenes.Frames (30);
		Assert.Equal (panelX, panel.localPosition.x);
		Assert.Equal (logoX, logo.localPosition.x);
		Assert.Same (sett, image.sprite);
	}

	[Fact]
	public void MuteChoicesFlipTheSourcesAndAreReadBack () {
		Scenes.Open ("UI_home");
		Settings settings = Find<Settings> ("Settings");
		Text sound = Find<Text> ("SoundText"), music = Find<Text> ("MusicText");

		settings.MuteSounds ();
		Engine.Frame ();
		Assert.All (Effects (), s => Assert.True (s.mute));
		Assert.False (SoundManager.Music.mute);
		Assert.Equal ("OFF", sound.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("MuteSound"));
		settings.MuteSounds ();
		Engine.Frame ();
		Assert.All (Effects (), s => Assert.False (s.mute));
		Assert.Equal ("ON", sound.text);
		Assert.Equal (0, PlayerPrefs.GetInt ("MuteSound"));

		settings.MuteMusic ();
		Engine.Frame ();
		Assert.True (SoundManager.Music.mute);
		Assert.False (SoundManager.Click.mute);
		Assert.Equal ("OFF", music.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("MuteMusic"));
		settings.MuteMusic ();
		Engine.Frame ();
		Assert.False (SoundManager.Music.mute);
		Assert.Equal ("ON", music.text);
		Assert.Equal (0, PlayerPrefs.GetInt ("MuteMusic"));

		// The next scene's SoundManager and settings screen read the choice back.
		PlayerPrefs.SetInt ("MuteSound", 1);
		Scenes.Open ("UI_home");
		Assert.All (Effects (), s => Assert.True (s.mute));
		Assert.False (SoundManager.Music.mute);
		sound = Find<Text> ("SoundText");
		Assert.Equal ("OFF", sound.text);

		// Harmless: without the shared Click source a click changes nothing.
		Object.Destroy (SoundManager.Click);
		Engine.Frame ();
		Find<Settings> ("Settings").MuteSounds ();
		Find<Settings> ("Settings").MuteMusic ();
		Engine.Frame ();
		// Jump1 still muted and MuteMusic still 0 show that neither call had any effect.
		Assert.True (SoundManager.Jump1.mute);
		Assert.False (SoundManager.Music.mute);
		Assert.Equal ("OFF", sound.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("MuteSound"));
		Assert.Equal (0, PlayerPrefs.GetInt ("MuteMusic"));
	}

	[Fact]
	public void FirstManagersSourcesStaySharedAndTheSoundtrackPlays () {
		Scenes.Open ("UI_home");
		AudioSource[] first = Effects ().Append (SoundManager.Music).ToArray ();
		Assert.Same (Resources.Load ("Sounds/up_tap_main_soundtrack"), SoundManager.Music.clip);
		Assert.True (SoundManager.Music.isPlaying);

		Scenes.Open ("UI_home");
		// Opening the scene again leaves two SoundManager objects, but the static fields must
		// still point at the first one's sources. Assert.True(s) uses Unity's object-to-bool
		// conversion, so it fails for any source that was destroyed.
		Assert.Equal (2, Object.FindObjectsOfType<SoundManager> ().Length);
		Assert.Equal (first, Effects ().Append (SoundManager.Music));
		Assert.All (first, s => Assert.True (s));
	}

	[Fact]
	public void WorldSelectShowsStarsLocksAndStepsWorlds () {
		PlayerPrefs.SetString ("world", "1");
		PlayerPrefs.SetInt ("Score level1.1", 3);
		PlayerPrefs.SetInt ("Score level1.2", 1);
		PlayerPrefs.SetInt ("Completed level1.1", 1);
		Scenes.Sounds ();
		Scenes.Open ("UI_worlds");
		ButtonNextWorld next = Find<ButtonNextWorld> ("NextWorld"), back = Find<ButtonNextWorld> ("BackWorld");
		Text world = Find<Text> ("WorldText");
		// The two scores add up to 3 + 1 = 4.
		Assert.Equal ("4/30", Find<Text> ("MoneyCount").text);
		Assert.Equal ("Level1 Level2", Scenes.Shown ("LevelButtons"));
		// Range(3, 8) yields 3 to 10, so Lock3 through Lock10 are shown; completing level 1.1
		// opens only Level2.
		Assert.Equal (string.Join (" ", Enumerable.Range (3, 8).Select (i => "Lock" + i)), Scenes.Shown ("Lock"));

		// Harmless: back at world 1.
		back.OnClick ();
		Engine.Frame ();
		Assert.Equal ("World1", world.text);
		Assert.Equal ("1", PlayerPrefs.GetString ("world"));
		Assert.Equal ("Level1 Level2", Scenes.Shown ("LevelButtons"));

		next.OnClick ();
		Engine.Frame ();
		Assert.Equal ("World2", world.text);
		Assert.Equal ("Bg2", Scenes.Shown ("Bg"));
		Assert.Same (Resources.Load ("Sounds/uptap_music_level_2"), SoundManager.Music.clip);
		Assert.Equal ("", Scenes.Shown ("LevelButtons"));
		// Going back and then forward re-enters world 2, so the newly saved completion is read and
		// Level1 appears.
		PlayerPrefs.SetInt ("Completed level1.10", 1);
		back.OnClick ();
		next.OnClick ();
		Engine.Frame ();
		Assert.Equal ("Level1", Scenes.Shown ("LevelButtons"));

		// Harmless: next at world 4.
		next.OnClick ();
		next.OnClick ();
		next.OnClick ();
		Engine.Frame ();
		Assert.Equal ("World4", world.text);
		Assert.Equal ("4", PlayerPrefs.GetString ("world"));
		Assert.Equal ("Bg4", Scenes.Shown ("Bg"));
	}

	[Fact]
	public void SceneButtonLoadsItsScene () {
		PlayerPrefs.SetString ("world", "1");
		Scenes.Open ("UI_worlds");
		// The world-select Home button has to return to UI_home.
		Find<LoadSelectedlevel> ("Home").OnClick ();
		Engine.Frame ();
		Assert.Equal ("UI_home", SceneManager.GetActiveScene ().name);
	}
}
