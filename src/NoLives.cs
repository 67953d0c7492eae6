using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Heyzap;

public class NoLives : MonoBehaviour {
	private GameObject popUpcanv;
	private GameObject scPopUp;
	private Vector3 scale;
	private const float growSize = 1.2f;
	Text noLivesTxt;
	Text adsText;
	private bool one;

	//hints when player has noLives;
	void Start () {
		popUpcanv = GameObject.Find ("PopUp");
		scPopUp = popUpcanv.transform.GetChild (1).gameObject;
		scale = scPopUp.transform.localScale;
		noLivesTxt = GameObject.Find ("YouDontHave").GetComponent<Text>();
		adsText = GameObject.Find ("AdsText").GetComponent<Text>();
		popUpcanv.SetActive (false);
		if (SceneManager.GetActiveScene().name == "UI_home") {
			return; //the popup doesnt't appear in the menu
		}
		Load ();
	}

	public void Load(){
		//If this command is 1 then the player tapped on restore lives button so the popup has to be closed.(otherwise it'd shown the popup 2 times in a row)
		if (PlayerPrefs.GetInt ("FromMain") == 1) {
			PlayerPrefs.SetInt ("FromMain", 0);
			return;
		}
		popUpcanv.SetActive (true);
		// Shows how many lives a completed video would add.
		adsText.text = "+" + (Timer.maxlives - Timer.CurrentLives ());
		if (Timer.CurrentLives () > 0) {
			noLivesTxt.text = "Restore lives?";
		}
		else{
			noLivesTxt.text = "You haven't\nenough lives";
		}
		// The popup starts at zero scale; Opening grows it past full size and then settles it
		// back.
		scPopUp.transform.localScale = new Vector3 (0f, 0f, scPopUp.transform.localScale.z);
		one = true;
		StartCoroutine (Opening ());
	}

	public void ClickVideo(){
		string eventName = "Watch_ads_button_Click";
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("Current Lives", Timer.CurrentLives ().ToString ());
		AnalyticsInit.LogEvent (eventName, param);
		if (HZIncentivizedAd.IsAvailable ()) {
			HZIncentivizedAd.Show ();
		}
		// Lives are restored only on the completed-video callback. The listener is registered
		// again on every click, replacing the old one.
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if (adState.Equals ("incentivized_result_complete")) {
				PlayerPrefs.SetInt ("Lives", Timer.maxlives);
				Timer.txtlives.text = Timer.maxlives.ToString ();
				Timer.txtlives2.text = Timer.maxlives.ToString ();
				scPopUp.transform.localScale = new Vector3 (0f, 0f, scPopUp.transform.localScale.z);
				popUpcanv.SetActive (false);
				Debug.Log ("Lives Restored");
				// After a rewarded video, ads wait on a 300 timer.
				AdsManager.SetAdsRestore (300);
			}
		};
		HZIncentivizedAd.SetDisplayListener (listener);
	}

	public void CloseClick(){
		AnalyticsInit.LogEvent ("NoLives_popUp_closed");
		scPopUp.transform.localScale = new Vector3 (0f, 0f, scPopUp.transform.localScale.z);
		popUpcanv.SetActive (false);
	}

	void Scaling(){
		//from 0 to max size
		if (scPopUp.transform.localScale.x < scale.y*growSize && one) {
			// Snaps to 1.2 times the base scale when the next step would pass it.
			if (scPopUp.transform.localScale.x + 3f * Time.deltaTime > scale.x*growSize) { //the last increase of scale to its maximum size
				scPopUp.transform.localScale = scale * growSize;
			}
			else {
				scPopUp.transform.localScale += new Vector3 (3f * Time.deltaTime, 3f * Time.deltaTime, 0f); //increasing scale
			}
			return;
		}
		one = false; //popup reached its max size, now it goes back to its normal size
		//from max size to normal
		if (scPopUp.transform.localScale.x > scale.y) {
			if (scPopUp.transform.localScale.x - 3f * Time.deltaTime < scale.x) {
				scPopUp.transform.localScale = scale;
			}
			else {
				scPopUp.transform.localScale -= new Vector3 (3f * Time.deltaTime, 3f * Time.deltaTime, 0f); //decreasing scale
			}
		}
	}

	IEnumerator Opening(){
		while (true) {
			Scaling ();
			yield return null;
			// Stops once the scale is exactly back at base after the overshoot. The snap in
			// Scaling makes that equality reachable.
			if (scPopUp.transform.localScale.x == scale.x && !one) {
				yield break;
			}
		}
	}
}
