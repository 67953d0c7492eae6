/*
 * Restarts the current level from a win, pause or death menu, or goes to world select when no
 * lives remain. Start records whether the player was dead at that moment. OnClick combines that
 * flag with the pause flag to label the analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonRestart : MonoBehaviour
{
    MainCubeScript Hero;
    bool dead;

    void Start()
	{
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
            Hero = player.GetComponent<MainCubeScript>();
        if (!Hero)
        {
            dead = false;
            return;
        }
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
        if (SoundManager.Music)
            SoundManager.Music.Play();
        if (!dead)
        {
            if (!PauseButton.paused)
                data.Add("From", "Win Menu");
            else
            {
                // Only a restart from the pause menu calls Timer.SetDateRestore.
                Timer.SetDateRestore();
                data.Add("From", "Pause Menu");
            }
        }
        else
            data.Add("From", "Death Menu");

        // With lives left, the active scene reloads and replays the same level.
        if (Timer.CurrentLives() > 0)
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        else
            SceneManager.LoadScene("UI_worlds");

        AnalyticsInit.LogEvent("Button_Restart_Click", data);

    }
}
