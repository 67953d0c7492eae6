/*
 * Tests each hazard and moving part of a level under xUnit. Every test either opens level1.2 or
 * builds just the objects it needs with Scenes.Make. It then sends collision and trigger messages
 * through SendMessage, as the engine would, and steps time with Engine.Frame or Scenes.Frames.
 * Finally it checks positions, scales, velocities and the cube's state. The helpers at the top
 * look the cube up by the name Skin1, build its collision message, and run a cannon through whole
 * laps.
 */
using System;
using UnityEngine;
using Xunit;

public class HazardTests {

	public HazardTests () {
		// xUnit makes a new instance for each test, so this runs before each one; the engine and
		// PlayerPrefs are static, and without it a test would see the objects and saved values of
		// the one before.
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
	}

	static GameObject Cube () {
		return GameObject.Find ("Skin1");
	}

	static MainCubeScript Hero () {
		return Cube ().GetComponent<MainCubeScript> ();
	}

	// A collision message from the cube, as the engine sends it to the hazard.
	static void Touch (Component hazard, string message) {
		// The Collision2D names only the cube as the other object and sets no contact points.
		hazard.gameObject.SendMessage (message, new Collision2D { gameObject = Cube () });
	}

	// Grounded contact for the frames: enter, then stay each frame.
	static void Hold (Component hazard, int frames) {
		// Enter is sent once before the loop, then one Stay per frame, so frames is the number of
		// frames of contact; whether the cube counts as grounded depends on the scene, not on this
		// helper.
		Touch (hazard, "OnCollisionEnter2D");
		for (int i = 0; i < frames; i++) {
			Touch (hazard, "OnCollisionStay2D");
			Engine.Frame ();
		}
	}

	// Children with a SpriteRenderer each, as the ice pieces are.
	static void Pieces (Transform parent, string name, int count) {
		// The group is named after the pieces and each piece takes its index as a suffix, e.g. st2
		// with 3 makes st2_0, st2_1 and st2_2.
		Transform group = Scenes.Make (name, parent).transform;
		for (int i = 0; i < count; i++) {
			Scenes.Make<SpriteRenderer> (name + "_" + i, group);
		}
	}

	// Runs a cannon whose rockets start at x; the distance travelled is measured towards the edge.
	static void Fly (float start, float z, float edge) {
		// lap is the number of frames a rocket needs at 0.4 units a frame to cover start to edge:
		// from -4 to 20 that is 24 / 0.4 = 60, so the loop runs to frame 119, long enough for both
		// rockets to set off and come back once.
		Cannon cannon = Scenes.Make<Cannon> ("Cannon");
		cannon.rocket1 = Scenes.Make ("rocket1", cannon.transform).transform;
		cannon.rocket2 = Scenes.Make ("rocket2", cannon.transform).transform;
		cannon.rocket1.localEulerAngles = new Vector3 (0f, 0f, z);
		cannon.rocket1.position = cannon.rocket2.position = new Vector3 (start, 5f, 0f);
		float way = Math.Sign (edge - start), lap = Math.Abs (edge - start) / 0.4f;
		Engine.Frame ();
		// After the first frame only rocket1 has moved, by one 0.4 step in direction way.
		Assert.Equal (0.4f, way * (cannon.rocket1.position.x - start), 4);
		Assert.Equal (start, cannon.rocket2.position.x);
		int second = 0, back1 = 0, back2 = 0;
		for (int i = 2; i < 2 * lap; i++) {
			Engine.Frame ();
			float gone1 = way * (cannon.rocket1.position.x - start), gone2 = way * (cannon.rocket2.position.x - start);
			// Neither rocket may pass the edge or fall behind its start.
			Assert.InRange (gone1, 0f, lap * 0.4f);
			Assert.InRange (gone2, 0f, lap * 0.4f);
			// rocket2 sets off in the frame rocket1 reaches halfway.
			if (second == 0 && gone2 > 0f) {
				// For the run from -4, halfway is 12 units, so rocket2 must leave when rocket1 has
				// gone between 12 and one step past it, near frame 30.
				second = i;
				Assert.InRange (gone1, lap * 0.2f - 0.001f, lap * 0.2f + 0.401f);
			}
			// A gone of exactly 0 means the rocket sits at its start again, which marks its return
			// from the edge.
			if (back1 == 0 && gone1 == 0f) {
				back1 = i;
			}
			if (second > 0 && back2 == 0 && gone2 == 0f) {
				back2 = i;
			}
		}
		// Each rocket should return about lap frames after it set off, e.g. frame 60 within 1 for
		// the run from -4, and rocket2 at second + lap within 1.5.
		Assert.Equal (lap, back1, 1.0);
		Assert.Equal (second + lap, back2, 1.5);
	}

	[Fact]
	public void CannonFliesBothRocketsTheWayItFacesAndResetsThemAtTheEdge () {
		// z 270 must send rocket1 towards +x (60 frames a lap), and z 0 towards -x, from 3 to -47,
		// 50 / 0.4 = 125 frames a lap.
		Fly (-4f, 270f, 20f);
		Fly (3f, 0f, -47f);
	}

	[Fact]
	public void ElectroTurnsTwoShortOfTheWallsAndFlipsItsPlume () {
		Electro electro = Scenes.Make<Electro> ("Electro");
		Transform plume = Scenes.Make ("Plume", electro.transform).transform;
		electro.wallup = Scenes.Make ("WallUp").transform;
		electro.wallup.position = new Vector3 (0f, 10f, 0f);
		electro.walldown = Scenes.Make ("WallDown").transform;
		electro.walldown.position = new Vector3 (0f, -10f, 0f);
		Engine.Frame ();
		float y = electro.transform.position.y, top = y, bottom = y;
		// One frame moves the electro 0.12 up from 0; at that step the climb to 8 takes about 67
		// frames and the drop from 8 to -8 about 133, so 300 frames reach both turning points.
		Assert.Equal (0.12f, y, 4);
		for (int i = 0; i < 300; i++) {
			Engine.Frame ();
			float now = electro.transform.position.y;
			// The plume must read 180 while rising and 0 while falling, judged against the
			// previous frame's height.
			Assert.Equal (now > y ? 180f : 0f, plume.rotation.eulerAngles.z);
			top = Math.Max (top, now);
			bottom = Math.Min (bottom, now);
			y = now;
		}
		// Two short of walls at 10 and -10 is 8, plus at most one 0.12 step of overshoot.
		Assert.InRange (top, 8f, 8.12f);
		Assert.InRange (bottom, -8.12f, -8f);
	}

	[Fact]
	public void DoorButtonOpensTheDoorForTheTimerThenClosesAndRearms () {
		Scenes.Open ("level1.2");
		DoorButton button = Scenes.Make<DoorButton> ("DoorButton");
		Transform cap = Scenes.Make ("Cap", button.transform).transform;
		button.door = Scenes.Make ("Door").transform;
		Scenes.Make ("wall_point1", button.door);
		BoxCollider2D all = Scenes.Make<BoxCollider2D> ("door_all", button.door);
		Transform[] parts = new Transform[3];
		for (int i = 0; i < 3; i++) {
			parts [i] = Scenes.Make ("door" + (i + 1), all.transform).transform;
			// (2 - i) * 2 + 0.2 starts the parts at 4.2, 2.2 and 0.2, the heights they must return
			// to after closing.
			parts [i].localPosition = new Vector3 (0f, (2 - i) * 2f + 0.2f, 0f);
		}
		Transform light = Scenes.Make ("wall_point_light3", all.transform).transform;
		Engine.Frame ();
		Collider2D cube = Cube ().GetComponent<Collider2D> ();
		// Two full cycles run, so the second press proves the button re-armed after the first
		// close.
		for (int press = 0; press < 2; press++) {
			// 40 frames after a press the cap is below 0, the light at z -1.5, and every part
			// below 0 with its y scale squashed into 0.1 to 0.17.
			button.gameObject.SendMessage ("OnTriggerEnter2D", cube);
			Scenes.Frames (40);
			Assert.True (cap.localPosition.y < 0f);
			Assert.Equal (-1.5f, light.localPosition.z);
			foreach (Transform part in parts) {
				Assert.True (part.position.y < 0f);
				Assert.InRange (part.localScale.y, 0.1f, 0.17f);
			}
			// Still open near the end of the 3.5 s timer; a press while closing is ignored.
			Scenes.Frames (150);
			Assert.True (parts [0].position.y < 0f);
			Scenes.Frames (30);
			button.gameObject.SendMessage ("OnTriggerEnter2D", cube);
			Scenes.Frames (100);
			Assert.Equal (0f, cap.localPosition.y);
			Assert.Equal (1.5f, light.localPosition.z);
			// door3's 0.5 steps from 0.2 come back just short of it; it lands on it and re-arms.
			for (int i = 0; i < 3; i++) {
				Assert.Equal ((2 - i) * 2f + 0.2f, parts [i].position.y, 4);
				Assert.Equal (1f, parts [i].localScale.y, 4);
			}
			// The collider is back at its start size however many frames the closing took.
			Assert.Equal (new Vector2 (0f, 0f), all.offset);
			Assert.Equal (new Vector2 (1f, 1f), all.size);
		}
	}

	[Fact]
	public void ElevatorSetsTheSpeedOfAGroundedRunnerAndRestoresItOnLeaving () {
		Scenes.Open ("level1.2");
		Elevator[] belts = new Elevator[2];
		for (int i = 0; i < 2; i++) {
			belts [i] = Scenes.Make<Elevator> ("Elevator" + i);
			belts [i].gameObject.AddComponent<Renderer> ();
			// Elevator0 keeps rotation 0 and Elevator1 is turned 180; each gets a Renderer and a
			// Platform child.
			belts [i].transform.localEulerAngles = new Vector3 (0f, 0f, 180f * i);
			Scenes.Make ("Platform", belts [i].transform);
		}
		Engine.Frame ();
		Rigidbody2D rb = Hero ().rb;
		// Each way in turn; a wall ahead turns the runner round.
		foreach (float way in new[] { 1f, -1f }) {
			// For way 1 the speeds must be 15 on the unturned belt, 35 on the turned one and 25
			// after leaving; for way -1 the same sizes with the sign flipped.
			Touch (belts [0], "OnCollisionStay2D");
			Engine.Frame ();
			Assert.Equal (15f * way, rb.velocity.x);
			Touch (belts [0], "OnCollisionExit2D");
			Touch (belts [1], "OnCollisionStay2D");
			Engine.Frame ();
			Assert.Equal (35f * way, rb.velocity.x);
			Touch (belts [1], "OnCollisionExit2D");
			Engine.Frame ();
			Assert.Equal (25f * way, rb.velocity.x);
			// A contact at (way, 0) lies ahead of the runner and turns it, so after both passes it
			// runs towards +x again.
			Cube ().SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = Scenes.Make ("Wall"), contacts = new[] { new ContactPoint2D { point = new Vector2 (way, 0f) } } });
		}
		// The belt's texture has scrolled forward in x.
		Assert.True (belts [0].GetComponent<Renderer> ().material.mainTextureOffset.x > 0f);
		// With the ground off the runner is not grounded, so a belt's Stay must leave the speed at
		// +25, the way the two wall turns left it.
		GameObject.Find ("Ground").SetActive (false);
		Engine.Frame ();
		Touch (belts [0], "OnCollisionStay2D");
		Engine.Frame ();
		Assert.Equal (25f, rb.velocity.x);
	}

	[Fact]
	public void FirePlatformKillsAfterThreeQuartersOfASecondOfGroundedContact () {
		Scenes.Open ("level1.2");
		FirePlatform fire = Scenes.Make<FirePlatform> ("FirePlatform");
		fire.gameObject.AddComponent<SpriteRenderer> ();
		GameObject ground = GameObject.Find ("Ground");
		ground.SetActive (false);
		Engine.Frame ();
		MainCubeScript hero = Hero ();
		// Contact while the ground is off must not count: 50 such frames neither kill nor light
		// the fire effect.
		Hold (fire, 50);
		Assert.False (hero.Dead);
		Assert.False (hero.fireEffect.activeSelf);
		Touch (fire, "OnCollisionExit2D");
		ground.SetActive (true);
		Engine.Frame ();
		// 30 frames of grounded contact light the fire effect, and leaving puts it out.
		Hold (fire, 30);
		Assert.True (hero.fireEffect.activeSelf);
		Touch (fire, "OnCollisionExit2D");
		Engine.Frame ();
		Assert.False (hero.fireEffect.activeSelf);
		// After the exit the count starts again: a fresh 30 frames do not kill, but 10 more, 40 in
		// a row, do.
		Hold (fire, 30);
		Assert.False (hero.Dead);
		for (int i = 0; i < 10; i++) {
			Touch (fire, "OnCollisionStay2D");
			Engine.Frame ();
		}
		Assert.True (hero.Dead);
	}

	[Fact]
	public void IcePlatformBreaksUnderTheRunnerAndBringsBackARandomBrick () {
		Scenes.Open ("level1.2");
		IcePlatform ice = Scenes.Make<IcePlatform> ("IcePlatform");
		BoxCollider2D box = ice.gameObject.AddComponent<BoxCollider2D> ();
		// Three bricks with 6, 5 and 8 pieces in each of their st2 and st3 groups.
		int[] counts = { 6, 5, 8 };
		GameObject[] bricks = new GameObject[3];
		for (int b = 0; b < 3; b++) {
			bricks [b] = Scenes.Make<SpriteRenderer> ("ice_brick_0" + (b + 1) + "_full", ice.transform).gameObject;
			Pieces (bricks [b].transform, "st2", counts [b]);
			Pieces (bricks [b].transform, "st3", counts [b]);
		}
		Engine.Frame ();
		// Exactly one brick is left active, whichever the random pick chose.
		Assert.Single (bricks, b => b.activeSelf);
		Assert.True (box.enabled);
		Touch (ice, "OnCollisionEnter2D");
		// The collider is off 60 frames after the touch and still off at 200; by 270 a brick is
		// back, again exactly one, with the collider on.
		Scenes.Frames (60);
		Assert.False (box.enabled);
		Scenes.Frames (140);
		Assert.False (box.enabled);
		Scenes.Frames (70);
		Assert.Single (bricks, b => b.activeSelf);
		Assert.True (box.enabled);
	}

	[Fact]
	public void IcePlatCrumblesUnderTheRunnerAndComesBackAtItsStart () {
		Scenes.Open ("level1.2");
		IcePlat ice = Scenes.Make<IcePlat> ("IcePlat");
		ice.transform.position = new Vector3 (5f, 2f, 0f);
		ice.gameObject.AddComponent<SpriteRenderer> ();
		BoxCollider2D box = ice.gameObject.AddComponent<BoxCollider2D> ();
		Pieces (ice.transform, "st2", 3);
		Pieces (ice.transform, "st3", 3);
		Engine.Frame ();
		Touch (ice, "OnCollisionEnter2D");
		// Off 30 frames after the touch, and by frame 330 back on at its start (5, 2, 0).
		Scenes.Frames (30);
		Assert.False (box.enabled);
		Scenes.Frames (300);
		Assert.True (box.enabled);
		Assert.Equal (new Vector3 (5f, 2f, 0f), ice.transform.position);
	}

	[Fact]
	public void PlatformGrowsBackOnceInViewAndAfterItsDelay () {
		// difference is static, so it is set here rather than left as a previous test had it.
		WaveMove.difference = 0f;
		Camera camera = Scenes.Make<Camera> ("Main Camera");
		camera.tag = "MainCamera";
		camera.orthographicSize = 10f;
		Platform platform = Scenes.Make<Platform> ("Platform");
		platform.On = true;
		platform.minscale = 1f;
		platform.delay = 0.5f;
		Transform t = platform.transform;
		t.localPosition = new Vector3 (0f, 30f, 0f);
		t.localScale = new Vector3 (3f, 1f, 1f);
		// With the camera where it was made, the platform at y 30 is out of view; over 50 frames
		// it shrinks to minscale 1 and moves past x 4.
		Scenes.Frames (50);
		Assert.Equal (1f, t.localScale.x);
		Assert.True (t.localPosition.x > 4f);
		// With orthographic size 10 the view reaches 10 above the camera's y, so at 21 it covers
		// up to 31 and takes in the platform at 30.
		camera.transform.position = new Vector3 (0f, 21f, -10f);
		Scenes.Frames (20);
		// 20 frames in view are still within the 0.5 s delay; 40 more bring it back to scale 3 at
		// its start, and it then turns itself off.
		Assert.Equal (1f, t.localScale.x);
		Scenes.Frames (40);
		Assert.Equal (3f, t.localScale.x);
		Assert.Equal (new Vector3 (0f, 30f, 0f), t.localPosition);
		Assert.False (platform.enabled);
	}

	[Fact]
	public void TeleportMovesTheRunnerToTheExitAndGrowsBothEndsUntilItLeaves () {
		Scenes.Open ("level1.2");
		Teleport teleport = Scenes.Make<Teleport> ("Teleport");
		Transform exit = Scenes.Make ("Exit").transform;
		exit.position = new Vector3 (30f, 0f, 0f);
		// exitPoint is not assigned directly; Scenes.Serialize sets it by name.
		Scenes.Serialize (teleport, "exitPoint", exit);
		Engine.Frame ();
		Collider2D cube = Cube ().GetComponent<Collider2D> ();
		// Enter, one frame, then Stay: by the Stay the cube must stand on the exit, not grounded,
		// with both ends grown past scale 1.
		teleport.gameObject.SendMessage ("OnTriggerEnter2D", cube);
		Engine.Frame ();
		teleport.gameObject.SendMessage ("OnTriggerStay2D", cube);
		Assert.Equal (exit.position, cube.transform.position);
		Assert.False (Hero ().Grounded);
		Assert.True (teleport.transform.localScale.x > 1f && exit.localScale.x > 1f);
		teleport.gameObject.SendMessage ("OnTriggerExit2D", cube);
		// 30 frames after the exit both ends are back at scale 1.
		Scenes.Frames (30);
		Assert.Equal (new Vector3 (1f, 1f, 1f), teleport.transform.localScale);
		Assert.Equal (new Vector3 (1f, 1f, 1f), exit.localScale);
	}

	[Fact]
	public void JumpOnlyRunsTurnsAtAWallAndJumpsOnAClick () {
		JumpOnly jumper = Scenes.Make<JumpOnly> ("JumpOnly");
		Rigidbody2D rb = jumper.gameObject.AddComponent<Rigidbody2D> ();
		Engine.Frame ();
		// Without any level it runs by itself at 25 after its first frame.
		Assert.Equal (25f, rb.velocity.x);
		foreach (float x in new[] { 1f, 0f }) {
			jumper.gameObject.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = Scenes.Make ("Wall"), contacts = new[] { new ContactPoint2D { point = new Vector2 (x, -1f) } } });
			Engine.Frame ();
		}
		// After contacts at (1, -1) and (0, -1) it must run at -25, so only one of the two turned
		// it.
		Assert.Equal (-25f, rb.velocity.x);
		// A click gives a jump of 52 within two frames and keeps the run speed.
		Input.Press (KeyCode.Mouse0);
		Scenes.Frames (2);
		Assert.Equal (52f, rb.velocity.y, 3);
		Assert.Equal (-25f, rb.velocity.x);
	}
}
