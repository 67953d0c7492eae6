/*
 * Sends the player from a level back to the world-select scene after recording which menu the
 * press came from. Start records whether the tagged player was dead when this button started.
 * OnClick uses that flag and the pause flag to label the analytics event. It then stores the world
 * digit and a return marker in PlayerPrefs and loads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonHomelevel : MonoBehaviour
{
    bool dead;
    MainCubeScript Hero;

    void Start()
	{
        if (SoundManager.Ouch)
            if (SoundManager.Ouch.isPlaying)
                SoundManager.Ouch.Stop();

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
            Hero = player.GetComponent<MainCubeScript>();
        if (!Hero)
        {
            dead = false;
            return;
        }
        // The bool is read once here, so a death after Start is not seen by OnClick.
        dead = Hero.Dead;
    }
    public void OnClick()
    {
        Dictionary<string, string> data = new Dictionary<string, string>
        {
            { "Level", MainCubeScript.levelName},
            { "Lives", Timer.CurrentLives().ToString() }
        };
        if (SoundManager.Click)
            SoundManager.Click.Play();
        if (LevelCanvas.end != null)
                LevelCanvas.end.SetActive(false);

        if (!dead)
        {
            if (!PauseButton.paused)
                data.Add("From", "Win Menu");
            else
                data.Add("From", "Pause Menu");
        }
        else
            data.Add("From", "Death Menu");
        // Only the first character of levelNumber is stored as the world; for "2.7" that is "2".
        PlayerPrefs.SetString("world", MainCubeScript.levelNumber[0].ToString());
        PlayerPrefs.SetInt("FromMain", 1);
        AnalyticsInit.LogEvent("Button_Home_Level_Click", data);
        SceneManager.LoadScene("UI_worlds");
    }
}
