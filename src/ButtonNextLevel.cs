/*
 * Advances from the finished level to the next one. OnClick splits MainCubeScript.levelNumber into
 * world and level digit strings around the dot. When a world's tenth level is done, it switches
 * the music track. It then either returns home after world 4 level 10 or loads the next level
 * scene, logging the target first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonNextLevel : MonoBehaviour
{
    string world, level;
    bool dot;
    void Start()
    {
        dot = false;
    }

    public void OnClick()
    {
        if (SoundManager.Click)
            SoundManager.Click.Play();
        // Digits before the first dot build world and those after it build level; other characters
        // are ignored, so "2.10" yields world "2" and level "10".
        for (int i = 0; i < MainCubeScript.levelNumber.Length; i++)
        {
            if (MainCubeScript.levelNumber[i] == '.')
                dot = true;
            else if (char.IsDigit(MainCubeScript.levelNumber[i]))
            {
                if (!dot)
                    world += MainCubeScript.levelNumber[i];
                else
                    level += MainCubeScript.levelNumber[i];
            }
        }
        Dictionary<string, string> buttonData = new Dictionary<string, string>()
        {
            { "Current level", MainCubeScript.levelName }
        };

        // Finishing a world's tenth level starts the next world's track, matching the mapping in
        // ButtonNextWorld.ChangeMusic; world 4 has no case because it leads home.
        if (level == "10")
            switch (world)
            {
                case "1":
                    if (SoundManager.Music)
                    {
                        SoundManager.Music.clip = Resources.Load("Sounds/uptap_music_level_2") as AudioClip;
                        SoundManager.Music.Play();
                    }
                 break;

                case "2":
                    if (SoundManager.Music)
                    {
                        SoundManager.Music.clip = Resources.Load("Sounds/uptap_music_level_3") as AudioClip;
                        SoundManager.Music.Play();
                    }
                    break;

                case "3":
                    if (SoundManager.Music)
                    {
                        SoundManager.Music.clip = Resources.Load("Sounds/uptap_music_level_1") as AudioClip;
                        SoundManager.Music.Play();
                    }
                    break;
            }

        if (world == "4" && level == "10")
        {
            buttonData.Add("Next level", "UI_home");
            AnalyticsInit.LogEvent("Button_Next_Level", buttonData);
            SceneManager.LoadScene("UI_home");
            return;
        }

        // Within a world the level rises by one; after level 10 it wraps to 1 in the next world,
        // so world "2" level "10" becomes "level3.1".
        if (System.Convert.ToInt32(level) != 10)
        {
            level = (System.Convert.ToInt32(level) + 1).ToString();
        }
        else
        {
            level = "1";
            world = (System.Convert.ToInt32(world) + 1).ToString();
        }
        
        buttonData.Add("Next level", "level" + world + "." + level);
        AnalyticsInit.LogEvent("Button_Next_Level", buttonData);
        SceneManager.LoadScene("level" + world + "." + level);
    
    }
}
