using UnityEngine;

public class Platform : MonoBehaviour {
	public float speed = 1f;
	public bool On;
	public bool right;
	bool oncam = false;
	float maxscale;
	float maxpos;
	public float minscale;
	/*divide unity object size (scale) by 60 to get interval between object pos.x and object scale.x.
	so, basically it is the number by which you need to multiply wall scale and decrease its pos.x to make itgo to max scale value(by pressing button). one the right side, vice versa (increase pos.x)*/
	float k = 0.2443f;
	//delay
	public float delay;
	public bool vertical;

	/// <summary>
	/// Growable platforms are shrunk at once to minscale. Their starting scale and position are
	/// kept as the target. Each 0.1 of scale removed moves the position by 0.24.
	/// </summary>
	void Start () {
		oncam = false;
		if (On) {
			if(!vertical)
			{
				maxscale = gameObject.transform.localScale.x;
				maxpos = gameObject.transform.localPosition.x;
				while (true) {
					// This loop ends only when minscale is reached, so speed must be positive.
					if (gameObject.transform.localScale.x > minscale) {
						gameObject.transform.localScale -= new Vector3 (0.1f*speed, 0f, 0f);
						if (right == false) {
							gameObject.transform.localPosition += new Vector3 (0.24f*speed, 0f, 0f);
						} 
						else {
							gameObject.transform.localPosition -= new Vector3 (0.24f*speed, 0f, 0f);
						}
					} else {
						gameObject.transform.localScale = new Vector3 (minscale, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
						break;
					}
				}
			}
			else {
				maxscale = gameObject.transform.localScale.x;
				maxpos = gameObject.transform.localPosition.y;
				while (true) {
					if (gameObject.transform.localScale.x > minscale) {
						gameObject.transform.localScale -= new Vector3 (0.1f * speed, 0f, 0f);
						if (right == false) {
							gameObject.transform.localPosition += new Vector3 (0f, 0.24f * speed, 0f);
						} 
						else {
							gameObject.transform.localPosition -= new Vector3 (0, 0.24f * speed, 0f);
						}
					} else {
						gameObject.transform.localScale = new Vector3 (minscale, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
						break;
					}
					oncam = false;
				}
			}
		}
		// WaveMove.difference is the half-height of the view in world units, worked out once and
		// shared by all platforms.
		if (WaveMove.difference == 0){
			Vector2 max = Camera.main.ScreenToWorldPoint (new Vector2 (Camera.main.pixelWidth, Camera.main.pixelHeight));
			Vector2 middle = Camera.main.ScreenToWorldPoint (new Vector2 (Camera.main.pixelWidth/2, Camera.main.pixelHeight/2));
			WaveMove.difference = max.y - middle.y;
		}
	}

	void Update () {
		// Growth starts once the platform comes within the top edge of the view, then waits out
		// delay.
		if (Camera.main.transform.position.y + WaveMove.difference >= gameObject.transform.position.y) {
			oncam = true;
		}
		if (oncam){
			if (delay > 0f) {
				delay -= Time.deltaTime;
				return;
			}

			if (!vertical) {
				if (On && delay <= 0f) {
					if (gameObject.transform.localScale.x < maxscale) {
						// The last step snaps exactly to the saved scale and position, and the
						// script then turns itself off.
						if (gameObject.transform.localScale.x+0.1f*speed > maxscale) {
							gameObject.transform.localScale = new Vector3 (maxscale, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
							gameObject.transform.localPosition = new Vector3 (maxpos, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
							//disable,because in script "Wave" Update function x axis change all the time for checking velocity after this position the prefab don't need any changings so the destroy the script
							gameObject.isStatic = true;
							enabled = false;
							return;
						}
						gameObject.transform.localScale += new Vector3 (0.1f * speed, 0f, 0f);
						if (right == false) {
							gameObject.transform.localPosition -= new Vector3 (k*speed, 0f, 0f);
						} 
						else {
							gameObject.transform.localPosition += new Vector3 (k*speed, 0f, 0f);
						}
					}
				}
			}
			else
				if (On && delay <= 0f) {
					if (gameObject.transform.localScale.x < maxscale) {
						if (gameObject.transform.localScale.x + 0.1f * speed > maxscale) {
							gameObject.transform.localScale = new Vector3 (maxscale, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
							gameObject.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x, maxpos, gameObject.transform.localPosition.z);
							gameObject.isStatic = true;
							enabled = false;
							return;
						}
						gameObject.transform.localScale += new Vector3 (0.1f*speed, 0f, 0f);
						if (right == false) {
							gameObject.transform.localPosition -= new Vector3 (0, k*speed, 0f);
						} 
						else {
							gameObject.transform.localPosition += new Vector3 (0, k*speed, 0f);
						}
					}
				}
		}
	}
}
