/*
 * Pause button: a click freezes time, logs the pause and slides the pause canvas down. Its Update
 * shows the number after the dot in the level number and moves the button itself. While the static
 * move flag is set, the button rises toward the resume button's start height; afterwards it comes
 * back down to its own start position. Resume and other scripts read or set the static fields.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PauseButton : MonoBehaviour {

	public static bool paused = false;
	public static float speed;
	string level = null;
	public Text textlvl;
	public static Button btn;
	public GameObject pausecanv;
	public static bool move = false;
	public static Vector3 startpos;
	public static bool onpos = false;
	bool dot = false;
	bool getLevelName;
	public static bool kill = false;
	MainCubeScript Hero;
	void Start () {
		kill = false;
		btn = GetComponent<Button> ();
		paused = false;
		level = null;
		move = false;
		startpos = btn.transform.localPosition;
		getLevelName = true;
		speed = 25f;
		Hero = GameObject.FindGameObjectWithTag ("Player").gameObject.GetComponent<MainCubeScript> ();
	}

	public void OnClick () {
		// Ignored once the end panel is showing.
		if (Hero.WinLevelActive) {
			return;
		}
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add("Level",MainCubeScript.levelName);
		param.Add("Time", Time.timeSinceLevelLoad.ToString());
		AnalyticsInit.LogEvent("Pause", param);
		move = true;
		// With timeScale at 0, Move has to use unscaledDeltaTime, since deltaTime would be zero.
		Time.timeScale = 0f;
		pausecanv.SetActive (true);
		paused = true;
		onpos = false;
		StartCoroutine (Move ());
	}

	void MoveButtonAfterResume(){
		if (!paused) {
			// Lowers the button 25 units per frame and snaps it to startpos once it passes below,
			// unless Resume is moving.
			if (btn.transform.localPosition.y > startpos.y && !Resume.move && !onpos) {
				btn.transform.localPosition -= new Vector3 (0f, speed, 0f);
				if (btn.transform.localPosition.y < startpos.y) {
					btn.transform.localPosition = startpos;
					onpos = true;
				}
			}
		}
	}

	IEnumerator Move(){
		float speed = 1300f;
		// The canvas starts at y 420 and falls 1300 units per second, reaching 0 in about a third
		// of a second, and then snaps to 0.
		pausecanv.transform.localPosition = new Vector3 (pausecanv.transform.localPosition.x, 420f, pausecanv.transform.localPosition.z);
		while (true) {
			if(pausecanv.transform.localPosition.y - speed * Time.unscaledDeltaTime < 0f){
				pausecanv.transform.localPosition = new Vector3 (pausecanv.transform.localPosition.x, 0f, pausecanv.transform.localPosition.z);
				yield break;
			}
			pausecanv.transform.localPosition -= new Vector3 (0f, speed * Time.unscaledDeltaTime, 0f);
			yield return null;
		}
	}

	public static void MoveButton(){
		if (btn.transform.localPosition.y < Resume.startpos.y) {
			// Rises 25 units per frame until it reaches the resume button's start height, and then
			// clears move.
			btn.transform.localPosition += new Vector3 (0, speed, 0);
		}
		else {
			move = false;
		}
	}

	void Update () {
		if (kill) {
			enabled = false;
		}
		//get the level number
		if (getLevelName && MainCubeScript.levelNumber != null) {
			// Keeps only the digits after a dot, so "1.3" shows "3" and "1.12" shows "12"; this
			// runs once, after MainCubeScript has set levelNumber.
			for (int i = 0; i < MainCubeScript.levelNumber.Length; i++) {
				if (MainCubeScript.levelNumber [i] == '.') {
					dot = true;
				} else
				if (char.IsDigit (MainCubeScript.levelNumber [i]) && dot) {
					level += MainCubeScript.levelNumber [i];
				}
			}
			textlvl.text = level;
			getLevelName = false;
		}
		if (move) {
			MoveButton ();
		} else {
			MoveButtonAfterResume ();
		}
	}
}
