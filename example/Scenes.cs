/*
 * Stands in for the scene files. Install hooks Build to sceneLoaded, which SceneManager raises
 * after it unloads the old scene. Build then creates the home, world-select or level objects,
 * choosing by scene name, with the children, components, tags, layers and field values the game
 * scripts look up. Open queues a load and runs two frames: one to unload and build, one to run
 * Awake and Start. Make, Label and Button are the building blocks, while Serialize and Sounds fill
 * fields by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scene files: on each scene load it builds the objects, with the names,
/// tags, children, components and inspector fields that the scripts look up.
/// </summary>
public static class Scenes {
	/// <summary>
	/// This is the ground layer. Level puts Ground on it and gives the player's whatIsGround the
	/// mask 1 &lt;&lt; 8 = 256, so Physics2D.OverlapCircle tests only colliders on that layer.
	/// </summary>
	public const int GroundLayer = 8;

	public static void Install () {
		// Removing the handler before adding it keeps Build subscribed once, so repeated Open
		// calls do not build each scene twice.
		SceneManager.sceneLoaded -= Build;
		SceneManager.sceneLoaded += Build;
	}

	/// <summary>
	/// Loads the scene and runs the frames that build it and start its scripts.
	/// </summary>
	public static void Open (string scene) {
		Install ();
		SceneManager.LoadScene (scene);
		Engine.Frame ();
		Engine.Frame ();
	}

	public static void Frames (int count) {
		for (int i = 0; i < count; i++) {
			Engine.Frame ();
		}
	}

	/// <summary>
	/// The names of the object's active children, in order.
	/// </summary>
	public static string Shown (string parent) {
		// Cast<Transform> walks the Transform's children in order. For Bg, with Bg1 to Bg4 all
		// active, this gives "Bg1 Bg2 Bg3 Bg4". If no active object has the given name, Find gives
		// null and .transform throws.
		return string.Join (" ", GameObject.Find (parent).transform.Cast<Transform> ().Where (t => t.gameObject.activeSelf).Select (t => t.name));
	}

	static void Build (Scene scene, LoadSceneMode mode) {
		if (scene.name == "UI_home") {
			Home ();
		} else if (scene.name == "UI_worlds") {
			Worlds ();
		} else if (scene.name.StartsWith ("level")) {
			Level ();
		}
	}

	public static GameObject Make (string name, Transform parent = null) {
		GameObject go = new GameObject (name);
		// With a null parent the object is a root. Otherwise it becomes the parent's last child,
		// so GetChild indexes follow creation order.
		go.transform.SetParent (parent);
		return go;
	}

	public static T Make<T> (string name, Transform parent = null) where T : Component, new() {
		return Make (name, parent).AddComponent<T> ();
	}

	static Text Label (string name, Transform parent, string text) {
		Text label = Make<Text> (name, parent);
		label.text = text;
		return label;
	}

	// A button with its script, and a label child as the scene's buttons have.
	static T Button<T> (string name, Transform parent, string text = "") where T : Component, new() {
		GameObject button = Make (name, parent);
		button.AddComponent<Button> ();
		Label (name + "Text", button.transform, text);
		// The script T is added after the Button component. When T is Button itself, as for Close
		// and Video, the object carries two Button components and GetComponent<Button> returns the
		// first.
		return button.AddComponent<T> ();
	}

	/// <summary>
	/// Sets a private [SerializeField] field, as the scene file does.
	/// </summary>
	public static void Serialize (object script, string field, object value) {
		// Only non-public instance fields reachable from the script's type are found, and private
		// fields of a base class are not among them. A name that is not found makes GetField
		// return null, so SetValue throws NullReferenceException.
		script.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (script, value);
	}

	public static SoundManager Sounds () {
		SoundManager manager = Make<SoundManager> ("SoundManager");
		foreach (FieldInfo field in typeof(SoundManager).GetFields (BindingFlags.Instance | BindingFlags.Public)) {
			// Each public instance field of SoundManager receives its own new AudioSource, all on
			// the manager's object.
			field.SetValue (manager, manager.gameObject.AddComponent<AudioSource> ());
		}
		return manager;
	}

	static void Backgrounds () {
		Transform bg = Make ("Bg").transform;
		for (int i = 0; i < 4; i++) {
			Make ("Bg" + (i + 1), bg);
		}
	}

	// Timer with its panel, texts and idle skin, the no-lives popup on "Canvas", and the lives button.
	static void Lives () {
		Make<Timer> ("Timer");
		Transform closeTimer = Make ("CloseTimer").transform;
		closeTimer.localPosition = new Vector3 (-300f, 0f, 0f);
		Label ("textTimer", closeTimer, "");
		Label ("textTimer2", closeTimer, "");
		Label ("textLives", null, "");
		Label ("textLives2", null, "");
		Make<Animator> ("Skin1-2");
		NoLives noLives = Make<NoLives> ("Canvas");
		Transform popUp = Make ("PopUp", noLives.transform).transform;
		Make ("Shade", popUp);
		Transform window = Make ("Window", popUp).transform;
		Label ("YouDontHave", window, "");
		Label ("AdsText", window, "");
		Button<Button> ("Close", window, "Close");
		Button<Button> ("Video", window, "Video");
		Button<PlusLives> ("PlusLives", null);
	}

	// The home screen, where the game starts, holds the SoundManager whose sources the later scenes share.
	public static void Home () {
		Sounds ();
		Backgrounds ();
		Button<ButtonPlay> ("Play", null, "Play");
		SpriteRenderer home = Make<SpriteRenderer> ("btnHome");
		home.sprite = new Sprite ();
		SpriteRenderer sett = Make<SpriteRenderer> ("btnSett");
		sett.sprite = new Sprite ();
		Make ("Logo").transform.localPosition = new Vector3 (-40f, 600f, 0f);
		Make ("RedBg").transform.localPosition = new Vector3 (0f, 600f, 0f);
		Transform panel = Make ("MoveSett").transform;
		panel.localPosition = new Vector3 (1200f, 600f, 0f);
		Label ("MusicText", Make<Image> ("MusicBut", panel).transform, "ON");
		Label ("SoundText", Make<Image> ("SoundBut", panel).transform, "ON");
		Make<Image> ("Settings").gameObject.AddComponent<Settings> ();
		Lives ();
	}

	public static void Worlds () {
		Transform world = Make ("World").transform;
		for (int i = 0; i < 3; i++) {
			Make ("Frame" + i, world);
		}
		// WorldText is added after Frame0 to Frame2, so it is child 3 of World, the index Program
		// reads.
		Label ("WorldText", world, "");
		Label ("MoneyCount", null, "");
		Backgrounds ();
		Transform locks = Make ("Lock").transform;
		Transform levels = Make ("LevelButtons").transform;
		Transform stars = Make ("Stars").transform;
		// allstars[i - 1] holds level i's group of three star children. NextWorld and BackWorld
		// both get this same array.
		Transform[] allstars = new Transform[10];
		for (int i = 1; i <= 10; i++) {
			Make ("Lock" + i, locks);
			Button<ButtonLevel> ("Level" + i, levels, i.ToString ());
			allstars [i - 1] = Make ("lvl" + i, stars).transform;
			for (int s = 1; s <= 3; s++) {
				Make ("level_choise_" + s + "star", allstars [i - 1]);
			}
		}
		Lives ();
		ButtonNextWorld next = Button<ButtonNextWorld> ("NextWorld", null);
		next.allstars = allstars;
		ButtonNextWorld back = Button<ButtonNextWorld> ("BackWorld", null);
		back.transform.localEulerAngles = new Vector3 (0f, 0f, 180f);
		back.allstars = allstars;
		Button<LoadSelectedlevel> ("Home", null).scene = "UI_home";
	}

	public static void Level () {
		Camera camera = Make<Camera> ("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3 (0f, 0f, -10f);
		camera.gameObject.AddComponent<AudioListener> ();
		Make ("bg");

		GameObject cube = Make ("Skin1");
		cube.tag = "Player";
		// Since the cube sits at the origin, groundCheck is at y = -1. Ground's box is centred at
		// -1.5 and is 1 high, so its top edge is also at -1 and the check point lies on the box.
		Make ("groundCheck", cube.transform).transform.localPosition = new Vector3 (0f, -1f, 0f);
		Make<Renderer> ("Symmetry_2", Make ("Model", cube.transform).transform);
		Make ("FireEffect", cube.transform);
		cube.AddComponent<Rigidbody2D> ();
		cube.AddComponent<BoxCollider2D> ();
		cube.AddComponent<Animator> ();
		MainCubeScript hero = cube.AddComponent<MainCubeScript> ();
		hero.whatIsGround = 1 << GroundLayer;

		BoxCollider2D ground = Make<BoxCollider2D> ("Ground");
		ground.gameObject.layer = GroundLayer;
		ground.transform.localPosition = new Vector3 (0f, -1.5f, 0f);
		ground.size = new Vector2 (200f, 1f);

		Money coin = Make<Money> ("Coin");
		coin.transform.localPosition = new Vector3 (10f, 0f, 0f);
		coin.gameObject.AddComponent<BoxCollider2D> ();
		Serialize (coin, "particleSystem", Make ("Particles", coin.transform));
		BoxCollider2D finish = Make<BoxCollider2D> ("Finish");
		// Program passes this collider to the cube's OnTriggerEnter2D and then waits for the end
		// screen's buttons.
		finish.tag = "flashLight";
		finish.transform.localPosition = new Vector3 (50f, 0f, 0f);

		// The end screen sits under the camera, whose AudioListener it turns off after a death.
		LevelCanvas end = Make<LevelCanvas> ("EndScreen", camera.transform);
		end.move = Make ("Panel", end.transform);
		end.stars = Make ("Stars", end.transform).transform;
		for (int s = 1; s <= 3; s++) {
			Make ("level_choise_" + s + "star", end.stars);
		}
		end.text = Label ("Result", end.transform, "");
		end.textlvl = Label ("LevelText", end.transform, "");
		end.buttons = Make ("Buttons", end.transform);
		Button<ButtonHomelevel> ("MenuButton", end.buttons.transform);
		Button<ButtonRestart> ("RestartButton", end.buttons.transform);
		Button<ButtonNextLevel> ("NextButton", end.buttons.transform);
		end.buttons_dead = Make ("ButtonsDead", end.transform);
		Button<ButtonHomelevel> ("MenuButtonDead", end.buttons_dead.transform);
		Button<ButtonRestart> ("RestartButtonDead", end.buttons_dead.transform);
		end.buttons.SetActive (false);
		end.buttons_dead.SetActive (false);
		// EndScreen starts inactive, so Find and Engine.Frame skip it and its LevelCanvas until
		// something activates it. hero.winLevel keeps the reference for that.
		end.gameObject.SetActive (false);
		hero.winLevel = end.gameObject;

		GameObject pauseMenu = Make ("PauseMenu");
		Button<ButtonRestart> ("PauseRestart", pauseMenu.transform);
		Button<ButtonHomelevel> ("PauseHome", pauseMenu.transform);
		pauseMenu.transform.localPosition = new Vector3 (0f, 420f, 0f);
		// PauseMenu starts hidden. Because Find skips inactive objects, it is reached through the
		// pausecanv fields of Pause and Resume.
		pauseMenu.SetActive (false);
		PauseButton pause = Button<PauseButton> ("Pause", null);
		pause.transform.localPosition = new Vector3 (-450f, 850f, 0f);
		pause.textlvl = Label ("PauseLevelText", null, "");
		pause.pausecanv = pauseMenu;
		Resume resume = Button<Resume> ("Resume", null);
		resume.transform.localPosition = new Vector3 (-450f, 1100f, 0f);
		resume.pausecanv = pauseMenu;
	}
}
