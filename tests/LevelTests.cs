using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelTests {

	public LevelTests () {
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
	}

	static MainCubeScript Hero () {
		return GameObject.Find ("Skin1").GetComponent<MainCubeScript> ();
	}

	[Fact]
	public void RunsJumpsOnlyWhenGroundedAndSizesTheCamera () {
		Scenes.Install ();
		SceneManager.LoadScene ("level1.2");
		Engine.Frame ();
		// Below the camera's start, so the camera stays there.
		GameObject.Find ("Skin1").transform.localPosition = new Vector3 (0f, -100f, 0f);
		GameObject.Find ("Ground").transform.localPosition = new Vector3 (0f, -101.5f, 0f);
		Engine.Frame ();
		MainCubeScript hero = Hero ();
		Assert.Equal ("1.2", MainCubeScript.levelNumber);
		Assert.Equal ("1", PlayerPrefs.GetString ("world"));
		Assert.Equal (25f, hero.rb.velocity.x);
		Camera camera = Camera.main;
		Assert.Equal (64f, camera.ScreenToWorldPoint (new Vector3 (1080f, 0f)).x - camera.ScreenToWorldPoint (Vector3.zero).x, 3);
		Assert.Equal (-108f, camera.ScreenToWorldPoint (Vector3.zero).y, 3);

		Input.Press (KeyCode.Space);
		Engine.Frame ();
		Engine.Frame ();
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
		Assert.Equal (0f, hero.rb.velocity.y);
	}
}
