/*
 * Slides a resume button and a pause canvas out of view and restores normal game time. Start
 * records the button's resting position. While the static move flag is set, Update raises the
 * button by PauseButton.speed each frame until it is back at that position, then clears move and
 * PauseButton.paused. Otherwise Update lowers the button to PauseButton.startpos once the pause
 * button has stopped and the game is paused. OnClick logs an analytics event, sets move and starts
 * Move, which lifts the pause canvas.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Resume : MonoBehaviour {
    public static UnityEngine.UI.Button btn;
    public static Vector3 startpos;
    public GameObject pausecanv;
    public static bool move;
    /// <summary>
    /// True once the button has been placed at PauseButton.startpos during a pause; MoveButton
    /// clears it so the next pause lowers the button again.
    /// </summary>
    bool onpos;
    MainCubeScript Hero;

    //--------------------------------------------------------------------------

    void Start(){
        btn = GetComponent<UnityEngine.UI.Button>();
        move = false;
        startpos = btn.transform.localPosition;
        Hero = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<MainCubeScript>();
    }

    //--------------------------------------------------------------------------

    public void OnClick()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("Level", MainCubeScript.levelName);
        parameters.Add("Time", Time.timeSinceLevelLoad.ToString());
        AnalyticsInit.LogEvent("Resume", parameters);

        move = true;
        StartCoroutine(Move());
    }

    //--------------------------------------------------------------------------

    void MoveButton(){
        if (btn.transform.localPosition.y < startpos.y)
            btn.transform.localPosition += new Vector3(0, PauseButton.speed, 0);
        else {
            move = false;
            btn.transform.localPosition = startpos;
            PauseButton.paused = false;
            onpos = false;
        }
    }

    //--------------------------------------------------------------------------

    void MoveButtonAfterPause() {
       // Disabling only stops later Update calls, so the rest of this call still runs.
       if (Hero.Dead)
            enabled = false;
        if (!PauseButton.move && PauseButton.paused && !move) {
            if (!onpos) {
                if (btn.transform.localPosition.y > PauseButton.startpos.y) {
                    btn.transform.localPosition -= new Vector3(0, PauseButton.speed, 0);
                    // The last step can overshoot the target, so the button is snapped onto
                    // PauseButton.startpos and marked as placed.
                    if (btn.transform.localPosition.y < PauseButton.startpos.y) {
                        btn.transform.localPosition = PauseButton.startpos;
                        onpos = true;
                    }
                }
            }
        }
    }

    //--------------------------------------------------------------------------

    IEnumerator Move()
    {
        float spd = 1300;
        while (true)
        {
            // Unscaled delta time keeps the canvas moving even while Time.timeScale is zero. At
            // 1300 units a second and 60 fps, each step is about 21.7 units. Once the next step
            // would pass y = 420, the canvas is clamped there, time runs at normal speed again and
            // the canvas is hidden.
            if (pausecanv.transform.localPosition.y + spd * Time.unscaledDeltaTime > 420){
                pausecanv.transform.localPosition = new Vector3(pausecanv.transform.localPosition.x, 420, pausecanv.transform.localPosition.z);
                Time.timeScale = 1;
                pausecanv.SetActive(false);
                yield break;
            }
            else{
                pausecanv.transform.localPosition += new Vector3(0, spd * Time.unscaledDeltaTime, 0);
                yield return null;
            }
        }
    }

    //--------------------------------------------------------------------------

    private void Update() {
        if (move)
            MoveButton();
        else
            MoveButtonAfterPause();
    }
}
