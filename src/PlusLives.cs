/*
 * Lives button: after the click sound, it does nothing when lives are full. Otherwise it opens the
 * no-lives popup through NoLives.Load and logs the world and the current lives.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlusLives : MonoBehaviour {

	NoLives nolives;
	void Start () {
		nolives = GameObject.Find ("Canvas").GetComponent<NoLives> ();
	}

	public void OnClick(){
		if (SoundManager.Click != null) {
			SoundManager.Click.Play ();
		}
		if (Timer.CurrentLives () == Timer.maxlives) {
			return;
		}
		nolives.Load ();
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("World", PlayerPrefs.GetString ("world"));
		param.Add ("Current lives", (Timer.CurrentLives()).ToString());
		AnalyticsInit.LogEvent ("Button_LivesRestore_Click", param);
	}
}
