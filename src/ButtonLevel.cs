/*
 * Starts the level named on this button's label, within the world saved in PlayerPrefs, or opens
 * the no-lives panel when none remain; each press is logged first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour
{
    Text w, wbtn;
    NoLives nolives;
    void Start()
    {
        wbtn = GetComponent<Button>().GetComponentInChildren<Text>();
        nolives = GameObject.Find("Canvas").GetComponent<NoLives>();
    }

    public void onClick()
    {
        string world = PlayerPrefs.GetString("world");

        Dictionary<string, string> buttonData = new Dictionary<string, string>()
        {
            { "Button", gameObject.name },
            { "World", world }
        };

        AnalyticsInit.LogEvent("Level_Button_Click", buttonData);

        if (SoundManager.Click)
            SoundManager.Click.Play();

        // The scene name joins world and label text, so world "3" and label "7" give "level3.7".
        if (Timer.CurrentLives() > 0)
            SceneManager.LoadScene("level" + world + "." + wbtn.text);
        else
            nolives.Load();
    }
}
