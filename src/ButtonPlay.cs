/*
 * Acts as the main-menu play button. Start shows the background of the furthest world reached, and
 * Play makes sure a world is stored before opening the world-select scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonPlay : MonoBehaviour
{
    GameObject[] backg = new GameObject[4];
    void Start()
    {
        int i = 0;
        foreach (Transform bg in GameObject.Find("Bg").transform)
        {
            backg[i] = bg.gameObject;
            backg[i].SetActive(false);
            i++;
        }

        // Keys are checked from the latest world down, so completing level3.10 shows the fourth
        // background even when earlier keys exist.
        if (PlayerPrefs.HasKey("Completed level3.10"))
            backg[3].SetActive(true);
        else if (PlayerPrefs.HasKey("Completed level2.10"))
            backg[2].SetActive(true);
        else if(PlayerPrefs.HasKey("Completed level1.10"))
            backg[1].SetActive(true);
        else
            backg[0].SetActive(true);

    }

    public void Play()
    {
        if (SoundManager.Click)
            SoundManager.Click.Play();

        // Defaults to world 1 on a first run, so the world screen has a value to parse.
        if (!PlayerPrefs.HasKey("world") || PlayerPrefs.GetString("world") == string.Empty)
        {
            PlayerPrefs.SetString("world", "1");
        }
        AnalyticsInit.LogEvent("Button_Play_Click");
        PlayerPrefs.SetInt("FromMain", 1);
        SceneManager.LoadScene("UI_worlds");
    }
}
