using UnityEngine;

public class Money : MonoBehaviour {
	private MainCubeScript Hero;
	[SerializeField]
	private GameObject particleSystem;

	void Start () {
		Hero = GameObject.Find ("Skin1").GetComponent<MainCubeScript>();
		particleSystem.SetActive (false);
	}

	void OnTriggerEnter2D (Collider2D other){
		if (other.tag == "Player") {
			if (SoundManager.Coin!=null) {
				SoundManager.Coin.Play ();
			}
			// Destroy takes effect at the end of the frame, so the score is still counted; the
			// particle child is let go first so it stays to play.
			Destroy (gameObject);
			particleSystem.transform.SetParent (null);
			particleSystem.SetActive (true);
			Hero.Score++;
		}
	}
}
