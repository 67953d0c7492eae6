/*
 * Drives the world-select screen, showing which levels of the chosen world are unlocked, the stars
 * earned there, and the world's background and music, and steps to a neighbouring world when
 * pressed. The selected world is shared through the PlayerPrefs key "world", which Start,
 * LoadButtons, ReloadStars and OnClick each read again. The button's z rotation sets direction,
 * with 0 meaning forward and 180 back. Only an instance at 0 sets music and background in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonNextWorld : MonoBehaviour
{
    /// <summary>
    /// These are parents named "lvl1" to "lvl10" whose children are star images; other names are
    /// skipped.
    /// </summary>
    public Transform[] allstars;

    int score, starscount;
    int world;
    int level;
    float angle;
    Text worldText, moneyCount;

    /// <summary>
    /// Start fills these arrays by child order of "Bg", "Lock" and "LevelButtons", so each parent
    /// must have no more children than the array size.
    /// </summary>
    GameObject[] backGround = new GameObject[4];
    GameObject[] allLock = new GameObject[10];
    Button[] buttons = new Button[10];

    void Start()
    {
        Time.timeScale = 1f;

        angle = this.gameObject.transform.rotation.eulerAngles.z;
        moneyCount = GameObject.Find("MoneyCount").GetComponent<Text>();
        worldText = GameObject.Find("World").transform.GetChild(3).GetComponent<Text>();
        world = System.Convert.ToInt32(PlayerPrefs.GetString("world"));
        worldText.text = "World" + world;
        int l = 0;

        foreach(Transform t in GameObject.Find("Bg").transform)
        {
            backGround[l] = t.gameObject;
            l++;
        }
        if(angle == 0)
        {
            ChangeMusic(world);
            ChangeBackground(world);
        }
        ReloadStars();

        l = 0;
        foreach (Transform t in GameObject.Find("Lock").transform)
        {
            allLock[l] = t.gameObject;
            l++;
        }

        l = 0;
        foreach (Transform t in GameObject.Find("LevelButtons").transform)
        {
            buttons[l] = t.GetComponent<Button>();
            l++;
        }

        LoadButtons();
    }


    void LoadButtons()
    {
        int w = System.Convert.ToInt32(PlayerPrefs.GetString("world"));

        // Every level starts locked and hidden; the checks below reveal only the ones earned.
        for (int i = 0; i < buttons.Length; i++)
        {
            allLock[i].SetActive(true);
            buttons[i].gameObject.SetActive(false);
        }

        // Level 1 of a world opens when the world is 1 or the previous world's level 10 is
        // completed, so world 3 needs the key "Completed level2.10".
        if (w == 1)
        {
            buttons[0].gameObject.SetActive(true);
            allLock[0].SetActive(false);
        }
        else if (PlayerPrefs.HasKey("Completed level" + (w - 1) + ".10"))
        {
            buttons[0].gameObject.SetActive(true);
            allLock[0].SetActive(false);
        }

        // Button index l opens when level l of this world is completed, so finishing level 4
        // unlocks buttons[4], which is level 5.
        for (int l = 1; l < buttons.Length; l++)
        {
            if (PlayerPrefs.HasKey("Completed level" + w + "." + l) == true)
            {
                buttons[l].gameObject.SetActive(true);
                allLock[l].SetActive(false);
            }
        }
    }

    void ChangeBackground(int world)
    {
        for (int i = 0; i < backGround.Length; i++)
            backGround[i].SetActive(false);
        // world must be 1 to 4, since the array index is one less.
        backGround[world - 1].SetActive(true);
    }

    /// <summary>
    /// Picks the track for worlds 1 to 4, or the main soundtrack for 0. It restarts playback only
    /// if the clip changed or has stopped, so a track shared by worlds 1 and 4 keeps playing across
    /// that change.
    /// </summary>
    public static void ChangeMusic(int world)
    {
        AudioClip music = new AudioClip();
        switch (world)
        {
            case 1:
                music = Resources.Load <AudioClip>("Sounds/uptap_music_level_1");
                break;

            case 2:
                music = Resources.Load<AudioClip>("Sounds/uptap_music_level_2");
                break;

            case 3:
                music = Resources.Load<AudioClip>("Sounds/uptap_music_level_3");
                break;

            case 4:
                music = Resources.Load < AudioClip> ("Sounds/uptap_music_level_1");
                break;

            case 0:
                music = Resources.Load<AudioClip>("Sounds/up_tap_main_soundtrack");
                break;
        }

        if (!SoundManager.Music)
            return;

        if (SoundManager.Music.clip != music)
        {
            SoundManager.Music.clip = music;
            SoundManager.Music.Play();
        }

        if (SoundManager.Music.clip == music)
            if (!SoundManager.Music.isPlaying)
                SoundManager.Music.Play();
    }

    void ReloadStars()
    {
        RemoveStarsOnLoad();
        starscount = 0;
        int worldSelect = System.Convert.ToInt32(PlayerPrefs.GetString("world"));
        
        // score is a field that SwitchStars reads, so it must be set before each level's stars are
        // switched.
        foreach (Transform lvl in allstars)
        {
            for (int i = 1; i < 11; i++)
                if (lvl.name == "lvl" + i)
                {
                    score = PlayerPrefs.GetInt("Score level" + worldSelect + "." + i);
                    foreach (Transform star in lvl)
                        SwitchStars(star);
                }
        }
        // Ten levels at up to three stars each give the 30.
        moneyCount.text = starscount + "/30";
    }

    /// <summary>
    /// Of a level's star images, only the one matching the saved score is shown and counted; a
    /// score of 0, which is also what a missing key gives, leaves all hidden.
    /// </summary>
    void SwitchStars(Transform str)
    {
        str.gameObject.SetActive(false);
        switch (score)
        {
            case 1:
                if (str.name == "level_choise_1star")
                {
                    str.gameObject.SetActive(true);
                    starscount += 1;
                }
            break;

            case 2:
                if (str.name == "level_choise_2star")
                {
                    str.gameObject.SetActive(true);
                    starscount += 2;
                }
            break;
        
            case 3:
                if (str.name == "level_choise_3star")
                {
                    str.gameObject.SetActive(true);
                    starscount += 3;
                }
            break;
        }
    }

    void RemoveStarsOnLoad()
    {
        foreach (Transform lvl in allstars)
        {
            for (int i = 1; i < 11; i++)
                if (lvl.name == "lvl" + i)
                    foreach (Transform star in lvl)
                        star.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        if (SoundManager.Click)
            SoundManager.Click.Play();

        // A backward press at world 1 or a forward press at world 4 does nothing beyond the click
        // sound.
        int w = System.Convert.ToInt32(PlayerPrefs.GetString("world"));
        if (w == 1 && angle == 180)
            return;

        if (w == 4 && angle == 0)
            return;

        if(angle == 0)
            w += 1;
        else if (angle == 180)
            w -= 1;

        Dictionary<string, string> data = new Dictionary<string, string>
        {
            { "ThisWorld", PlayerPrefs.GetString("world")},
            { "NextWorld", w.ToString() }
        };

        AnalyticsInit.LogEvent("World_Changed", data);

        worldText.text = "World" + w.ToString();
        PlayerPrefs.SetString("world", w.ToString());
        LoadButtons();
        ChangeMusic(w);
        ChangeBackground(w);
        ReloadStars();
    }
}
