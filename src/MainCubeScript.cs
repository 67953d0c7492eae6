/*
 * Drives the player cube: a constant horizontal run that reverses at walls, jumps on tap, sticky
 * surfaces, death, level completion and a camera with a parallax background. Start sizes the
 * camera and reads the level number from the scene name. Update turns taps into the goJump flag,
 * and FixedUpdate turns that flag into the jump impulse. Collisions, triggers and other scripts,
 * through the properties, change speed, Sticky, arrowjumping and dead. Once dead is set, Update
 * runs the death sequence and CamFollow stops moving the camera.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Heyzap;
using System.Collections.Generic;

public class MainCubeScript : MonoBehaviour {
	/// <summary>
	/// Set to true in Start and cleared by the first dead frame, so the death block in Update runs
	/// only once.
	/// </summary>
	bool noCheat; 
	float speed;
	float jumpF;
	Transform cube;
	Transform groundCheck;
	float Radius = 0.2f;
	float startSpeed;
	public LayerMask whatIsGround;
	bool grounded;
	int score = 0;
	[HideInInspector]
	public Rigidbody2D rb;
	public static Camera cam;
	bool Sticky = false;
	float prevJump;
	float prevSpeed;
	public GameObject winLevel;
	bool dead = false;
	public static string levelName;
	public static string levelNumber;
	Vector3 camstartpos;
	Vector3 bgstartpos;
	string deathFrom = null;
	float razn;
	GameObject bg;
	bool arrowjumping = false;
	public int direction;
	GUIStyle guiStyle = new GUIStyle();
	float deathTimer;
	double lastInterval;
	int frames = 0;
	float fpss;
	float updateInterval = 0.5f;
	[HideInInspector]
	public Animator anim;
	[HideInInspector]
	public GameObject fireEffect;
	bool groundedSound = false;
	bool goJump = false;
	float bgStartHeight;
	Vector2 camPausePoint;

	void Start () {
		fireEffect = gameObject.transform.GetChild (2).gameObject;
		fireEffect.SetActive (false);
		groundedSound = false;
		jumpF = 2450f;
		noCheat = true;
		deathTimer = 1f;
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		speed = 25f;
		cube = GameObject.FindGameObjectWithTag ("Player").transform;
		bg = GameObject.Find ("bg");
		bg.transform.position -= new Vector3 (0f, 3f, 0f);
		bgstartpos = bg.transform.position;
		foreach (Transform child in cube) {
			if (child.name == "groundCheck") {
				groundCheck = child;
			}
		}
		Time.timeScale = 1;
		cam = Camera.main;
		Application.targetFrameRate = 60;
		anim = GetComponentInChildren<Animator> ();
		rb = GetComponent<Rigidbody2D> ();
		startSpeed = speed;
		prevSpeed = speed;
		levelName = SceneManager.GetActiveScene().name;
		levelNumber = null;
		// Takes every character from index 5 onward, so a scene named "Level1.3" gives levelNumber
		// "1.3"; levelNumber[0] below needs a scene name longer than five characters.
		for (int i = 0; i < levelName.Length; i++) {
			if (i < 5) {
				continue;
			}
			levelNumber += levelName [i];
		}
		// Sets the half-height so that the view is 64 world units wide: 1920x1080 gives
		// 64/1920*1080/2 = 18, so the width is 2*18*1920/1080 = 64.
		float f = 64/(float)Screen.width*Screen.height/2;
		Debug.Log (f + "SIZEEEEEEEEEEEEE");
		Camera.main.orthographicSize = f;
		Vector3 camminpoint = cam.ScreenToWorldPoint (new Vector2 (0, 0));
		// Moves the camera down by 108 plus its current bottom edge; a camera starting at y 0 ends
		// with the bottom of its view at y -108.
		cam.transform.position = new Vector3 (cam.transform.position.x, -108f - camminpoint.y, cam.transform.position.z);
		camstartpos = cam.transform.position;
		// Gap between the background and the top of the view, which CamFollow uses to place the
		// background.
		razn = bg.transform.position.y - cam.ScreenToWorldPoint (new Vector2 (cam.pixelWidth, cam.pixelHeight)).y;
		// Speed starts at +25, so direction 1 flips it to -25 and the cube starts running left.
		if (direction == 1) {
			ChangeSpeed ();
		}
		PlayerPrefs.SetString (key: "world", value : levelNumber [0].ToString()) ;
		anim.enabled = true;
		// Top-left area, one eighth of the width and one sixth of the height, where taps are kept
		// for the pause button.
		camPausePoint = new Vector2 (cam.pixelWidth / 8, cam.pixelHeight - cam.pixelHeight / 6);
		arrowjumping = false;
		Sticky = false;
		score = 0;
		deathFrom = null;
		dead = false;
	}

	public bool Grounded
	{
		get { return grounded; }
		set { grounded = value; }
	}

	public float Speed {
		get {return speed;}
		set { speed = value; }
	}

	public bool Arrowjumping {
		get {return arrowjumping;}
		set { arrowjumping = value; }
	}

	public float JumpF {
		get {return jumpF;}
		set { jumpF = value; }
	}

	public float PrevSpeed {
		get {return prevSpeed;}
		set { prevSpeed = value; }
	}

	public float StartSpeed {
		get {return startSpeed;}
		set { startSpeed = value; }
	}

	public string DeathFrom {
		set { deathFrom = value; }
	}

	public int Score {
		get { return score; }
		set { score = value; }
	}

	public bool WinLevelActive {
		get {return winLevel.activeInHierarchy;}
	}

	public bool Dead {
		get { return dead; }
		set { dead = value; }
	}
		
	/// <summary>
	/// While stuck, the direction is kept. Otherwise the sign flips and the model turns to face the
	/// new way; a speed of 0 gets neither a flip nor a turn.
	/// </summary>
	public void ChangeSpeed(){
		if (Sticky) {
			return;
		}
		speed *= -1;
		if (speed < 0) {
			cube.localEulerAngles = new Vector3 (0, -135, 0);
		}
		if (speed > 0) {
			cube.localEulerAngles = new Vector3 (0, -225, 0);
		}
	}

	//GroundCheck
	void FixedUpdate () {
		// Checks for a circle of radius 0.2 at the groundCheck child overlapping any layer in
		// whatIsGround.
		grounded = Physics2D.OverlapCircle (groundCheck.position, Radius, whatIsGround);
		// groundedSound is set on every airborne step, so the landing sound plays once per
		// landing, and not while the trampoline sound is playing.
		if (grounded && groundedSound) {
			if (SoundManager.BoxHit != null) {
				if(!SoundManager.Tramp.isPlaying){
					SoundManager.BoxHit.Play();
				}
			}
			groundedSound = false;
		}
		if (!grounded) {
			groundedSound = true;
		}
		if (rb != null) {
			// Horizontal velocity is overwritten on every physics step, so only speed controls
			// sideways motion; vertical velocity is left to gravity and jumps.
			rb.velocity = new Vector2 (speed, rb.velocity.y);
		}
		// The jump is requested in Update and applied here, so the impulse is added during a
		// physics step.
		if (goJump) {
			goJump = false;
			JumpS (jumpF);
		}
		// Resumes running after something set speed to 0, once the cube has landed and isn't arrow
		// jumping or stuck.
		if (grounded && speed == 0f && !arrowjumping && !Sticky) {
			speed = prevSpeed;
		}
		// prevSpeed holds the last non-zero speed, which the restore paths above rely on.
		if (speed != 0f) {
			prevSpeed = speed;
		}
	}

	void OnCollisionStay2D (Collision2D col){
		// A sticky surface only catches a grounded cube; the cube stops and its animation freezes
		// until OnCollisionExit2D.
		if (grounded && col.gameObject.tag == "Sticky")
		{
			speed = 0;
			Sticky = true;
			anim.enabled = false;
		}
	}
		
	void DestroyCol(){
		// Turns off every 2D collider in the scene, so that the dead cube falls through the level.
		Transform[] scenecolliders = FindObjectsOfType<Transform> ();
		foreach (Transform col in scenecolliders) {
			if (col.GetComponent<Collider2D>()) {
				col.GetComponent<Collider2D> ().enabled = false;
			}
		}
	}

	void OnCollisionExit2D (Collision2D col){
		if (col.gameObject.tag == "Sticky") {
			Sticky = false;
			speed = prevSpeed;
			anim.enabled = true;
		}
	}

	void OnCollisionEnter2D(Collision2D colcube)
	{
		// Ends an arrow jump on any contact and gives back the speed it had before the jump.
		if (arrowjumping) {
			speed = prevSpeed;
			arrowjumping = false;
		}
		if (grounded && colcube.gameObject.tag == "Sticky") {
			speed = 0;
			anim.enabled = false;
		}
		arrowjumping = false;
		if (grounded && colcube.gameObject.tag == "Sticky") {
			speed = 0;
			Sticky = true;
		}
		float r = gameObject.transform.position.x;
		// r ends as the x of the last contact point.
		foreach (ContactPoint2D point in colcube.contacts) {
			r = point.point.x;
		}
		// Turns around only when the contact is more than Radius ahead of the centre. Moving right
		// from x 10 with a contact at 10.5 gives r 10.3 and a turn; a floor contact at 10.1 gives
		// r 9.9 and no turn.
		if (speed > 0) {
			r -= Radius;
			if (gameObject.transform.position.x < r) {
				ChangeSpeed ();
				return;
			}
		} else {
			r += Radius;
			if (gameObject.transform.position.x > r) {
				ChangeSpeed ();
				return;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D trigcube)
	{
		if (trigcube.gameObject.tag == "Spike") {
			deathFrom = "Spike";
			dead = true;
		}
		if (trigcube.gameObject.tag == "electro") {
			deathFrom = "Electro";
			dead = true;

		}
		if (trigcube.gameObject.tag == "rocket") {
			deathFrom = "Rocket";
			dead = true;
		}
		// Level finish: marks the level completed, logs the deaths in a row and resets them to 0,
		// then removes the cube and shows the end panel.
		if (trigcube.gameObject.tag == "flashLight") {
			PlayerPrefs.SetInt ("Completed level" + levelNumber, 1);
			if (!PlayerPrefs.HasKey (levelName + "death"))
				PlayerPrefs.SetInt (levelName + "death", 0);
			if (SoundManager.Victory != null) {
				SoundManager.Victory.Play ();
			}
			Dictionary<String, String> param = new Dictionary<string, string> ();
			param.Add ("Level", levelName);
			param.Add ("Money Count", score.ToString ());
			param.Add ("Completed time", Time.timeSinceLevelLoad.ToString());
			param.Add ("Death count", PlayerPrefs.GetInt (levelName + "death").ToString ());
			PlayerPrefs.SetInt (levelName + "death", 0);
			AnalyticsInit.LogEvent ("Level_Completed", param);
			Destroy (gameObject);
			winLevel.SetActive (true);
		}
		//Death from water;
		if (trigcube.gameObject.tag == "water") {
			deathFrom = "Water";
			dead = true;
		}
	}

	void Update () {
		frames++;
		float timenow = Time.realtimeSinceStartup;
		// Every 0.5 s of real time, fpss becomes the frame count divided by the time elapsed since
		// the last count.
		if (timenow > lastInterval + updateInterval) {
			fpss = (int)(frames / (timenow - lastInterval));
			frames = 0;
			lastInterval = timenow;
		}
		//Heyzap Interstitial!!
		if (dead) {
			if (noCheat) {
				//Interstial
				if (AdsManager.InterstitialAdsTimeRestored ()) {
					if (AdsManager.AdsTimeRestored () && CanShowAds ()) {
						Debug.Log ("Interstitial");
						HZInterstitialAd.Show ();
						// Interstitials need both ad timers to have elapsed and a level past 1.5,
						// and showing one restarts the interstitial timer with 120.
						AdsManager.SetInterstitialAdsRestore (120);
					}
				}
				// Deaths in a row for this level, reset to 0 on completion.
				if (PlayerPrefs.HasKey (levelName + "death"))
					PlayerPrefs.SetInt (levelName + "death", PlayerPrefs.GetInt (levelName + "death") + 1);
				else
					PlayerPrefs.SetInt (levelName + "death", 1);
				Dictionary<String, String> param = new Dictionary<string, string> ();
				param.Add ("Level", levelName);
				param.Add ("Coordinates", cube.transform.position.ToString());
				param.Add ("Death from", deathFrom);
				param.Add ("Death in row", PlayerPrefs.GetInt (levelName + "death").ToString ());
				AnalyticsInit.LogEvent ("Death", param);
				//================Death animations & sound===============
				if (SoundManager.Music) {
					SoundManager.Music.Stop ();
				}
				DestroyCol ();
				Timer.SetDateRestore ();
				noCheat = false;
				// Drowning turns the cube around and plays Death. Other deaths throw it up with
				// 250 more force than a normal jump, then send it back the other way at half its
				// last speed.
				if (deathFrom == "Water") {
					if (SoundManager.Drowning) {
						SoundManager.Drowning.Play ();
					}
					cube.localEulerAngles = new Vector3 (0, 180, 0);
					anim.Play ("Death");
				} else {
					if (SoundManager.Death)
					{
						SoundManager.Death.Play ();
					}
					JumpS(jumpF + 250);
					anim.Play ("DeathNew");
					speed = -prevSpeed / 2;
				}
				foreach (Transform child in gameObject.transform.GetChild (1).transform) {
					if (child.name == "Symmetry_2") {
						var meshRenderer = child.GetComponent<Renderer>();
						meshRenderer.material.SetTexture(1, Resources.Load("Skin1-1.fbm/up_tap_skin_0_default_dead") as Texture);
					}
				}
			}
			// Runs on each dead frame. In water the cube stops and sinks no faster than 1 unit/s;
			// otherwise it spins about x at 170 degrees per second.
			if (deathFrom == "Water") {
				speed = 0;
				if (rb.velocity.y < -1f) {
					rb.velocity = new Vector2 (0f, -1f);
				}
			} else {
				cube.localEulerAngles -= new Vector3 (170 * Time.deltaTime, 0, 0);
			}
			// After one second of death, the same winLevel panel used for completion is shown.
			if (deathTimer > 0)
				deathTimer -= Time.deltaTime;
			else {
				winLevel.SetActive (true);
			}
		}
		//here speed is limited.
		if (rb != null) {
			if (rb.velocity.y <= -100) {
				rb.velocity = new Vector2 (rb.velocity.x, -100f);
			}
		}
		//here is the jump logic, using AddForce & Speed
		if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Mouse0)) {
			// Input is taken only while grounded; the jump itself waits for FixedUpdate.
			if (grounded) {
				//If Time.timeScale == 0 (the game is paused or not on main level) return the cube can't jump.
				if (Time.timeScale == 0) {
					return;
				}
				//There was a mistake with PauseButton, because you couldn't only drag you could also jump)
				if (Input.mousePosition.x < camPausePoint.x) {
					if (Input.mousePosition.y > camPausePoint.y)
						return;
				}
				goJump = true;
				if (!arrowjumping) {
					// Range with int bounds excludes the upper one, so n is 1, 2 or 3, one per
					// jump sound.
					int n = UnityEngine.Random.Range (1, 4);
					if (n == 1) {
						if (SoundManager.Jump1) {
							SoundManager.Jump1.Play ();
						}
					} else if (n == 2) {
						if (SoundManager.Jump2) {
							SoundManager.Jump2.Play ();
						}
					} else if (n == 3) {
						if (SoundManager.Jump3) {
							SoundManager.Jump3.Play ();
						}
					}
				}
			}
		}
		// Restarts the current scene with the score at zero.
		if (Input.GetKeyDown (KeyCode.R)) {
			score = 0;
			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
		}
	}

	void LateUpdate () {
		// While dead, the camera stays where the death happened.
		if (!dead) {
			CamFollow ();
		}
	}

	void CamFollow () {
		//the camera doesn't go below its start position, the bg follows it.
		Vector3 f = Vector3.Lerp (cam.transform.position, new Vector3 (cube.transform.position.x, cube.transform.position.y + 4.5f, cube.transform.position.z), 5 * Time.deltaTime);
		if (f.y < camstartpos.y) {
			f.y = camstartpos.y;
			return;
		}
		cam.transform.position = new Vector3 (cam.transform.position.x, f.y, cam.transform.position.z);
		bgStartHeight = 7.5f;
		if (f.y > camstartpos.y + bgStartHeight) {
			// More than 7.5 above the start, the background moves half as far as the camera for
			// parallax, and it never drops below its start position.
			bg.transform.position = new Vector3 (bg.transform.position.x, (f.y + razn + bgStartHeight) * 0.5f, bg.transform.position.z);
			if ((f.y + razn + bgStartHeight) * 0.5f < bgstartpos.y) {
				bg.transform.position = bgstartpos;
			}
		}
	}

	public void JumpS (float jumpForce) { //jump and change speed to last speed value (need it because speed is changed after we use ChangeSpeed())
		if (rb != null) {
			// Clearing velocity first makes each jump the same height, whether the cube was
			// falling or stuck.
			rb.velocity = Vector2.zero; //resets jumping affect when is jumping again on the sretch platform or when it is sticked to the wall
		}
		int i = UnityEngine.Random.Range (1, 4);
		// Avoids repeating the last animation: a repeated roll of 1 or 2 moves up by one, and a
		// repeated 3 becomes 2.
		if (i == prevJump) {
			if (i != 3) {
				i++;
			} else {
				i = 2;
			}
		}
		switch (i) {
		case 1:
			anim.Play ("Jump1", 0, 0f);
			break;
		case 2:
			anim.Play ("Jump2", 0, 0f);
			break;
		case 3:
			anim.Play ("Jump3", 0, 0f);
			break;
		}
		if (rb != null) {
			if (arrowjumping && SoundManager.Arrow) {
				if (!SoundManager.Arrow.isPlaying)
					SoundManager.Arrow.Play ();
			}
			// The impulse scales with the fixed step: 2450 * 0.02 gives 49 at a 0.02 s step.
			rb.AddForce (Vector2.up * jumpForce * Time.fixedDeltaTime, ForceMode2D.Impulse);
		}
		prevJump = i;
	}

	bool CanShowAds()
	{
		// Returns false for levels "1.1" to "1.5", so no interstitial shows there.
		for (int i = 1; i < 6; i++) {
			if (levelNumber == ("1." + i)) {
				return false;
			}
		}
		return true;
	}
}
