/*
 * Drives one run of the game with no engine: it opens the home screen, calls the Play and Level1
 * button scripts, jumps with Space, delivers the coin and finish trigger messages by hand, waits
 * for the end screen's buttons, then presses Next. At each stop it prints texts, velocities or
 * saved prefs. Engine.Frame calls are needed between steps because scene loads, Awake and Start
 * only take effect inside a frame.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: from the home screen into level 1.1 and its end screen, then on to the next
/// level, printing what the scripts show.
/// </summary>
public static class Program {

	static Text TextOf (string name) {
		return GameObject.Find (name).GetComponent<Text> ();
	}

	public static void Main () {
		Scenes.Open ("UI_home");
		Console.WriteLine ("Home: lives " + TextOf ("textLives").text + ", background " + Scenes.Shown ("Bg"));

		GameObject.Find ("Play").GetComponent<ButtonPlay> ().Play ();
		// Two frames are needed here. The first applies the pending load and builds the new
		// objects, and the second wakes and starts their scripts.
		Engine.Frame ();
		Engine.Frame ();
		Console.WriteLine (SceneManager.GetActiveScene ().name + ": " + GameObject.Find ("World").transform.GetChild (3).GetComponent<Text> ().text
			+ ", stars " + TextOf ("MoneyCount").text + ", open levels " + Scenes.Shown ("LevelButtons"));

		GameObject.Find ("Level1").GetComponent<ButtonLevel> ().onClick ();
		Engine.Frame ();
		Engine.Frame ();
		MainCubeScript hero = GameObject.Find ("Skin1").GetComponent<MainCubeScript> ();
		Console.WriteLine (SceneManager.GetActiveScene ().name + ": running at " + hero.rb.velocity);
		Input.Press (KeyCode.Space);
		Engine.Frame ();
		Engine.Frame ();
		Engine.Frame ();
		Console.WriteLine ("After Space: velocity " + hero.rb.velocity);

		Collider2D cube = hero.GetComponent<Collider2D> ();
		GameObject.Find ("Coin").SendMessage ("OnTriggerEnter2D", cube);
		Engine.Frame ();
		hero.gameObject.SendMessage ("OnTriggerEnter2D", GameObject.Find ("Finish").GetComponent<Collider2D> ());
		GameObject buttons = GameObject.Find ("EndScreen").GetComponent<LevelCanvas> ().buttons;
		// The loop is capped at 1000 frames, so the run still ends if the buttons never become
		// active.
		for (int frame = 0; frame < 1000 && !buttons.activeSelf; frame++) {
			Engine.Frame ();
		}
		Console.WriteLine ("End screen: " + TextOf ("Result").text + " level " + TextOf ("LevelText").text
			+ ", Score level1.1 = " + PlayerPrefs.GetInt ("Score level1.1") + ", Completed level1.1 = " + PlayerPrefs.GetInt ("Completed level1.1"));

		GameObject.Find ("NextButton").GetComponent<ButtonNextLevel> ().OnClick ();
		Engine.Frame ();
		Console.WriteLine ("Next: " + SceneManager.GetActiveScene ().name);
	}
}
