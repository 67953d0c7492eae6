/*
 * Runs a menu where a logo and a settings panel trade places by sliding horizontally, plus sound
 * and music mute toggles kept in PlayerPrefs. Start finds its scene objects by name, takes the
 * sprites from btnHome and btnSett before hiding them, aligns the logo with RedBg and records both
 * start positions. It then calls GetTrueButtons to style the toggles from the saved prefs.
 * SettingsClick chooses a direction and sets move, and Update then calls Open or Close every
 * frame. MuteSounds and MuteMusic flip the static sources in SoundManager, save the new state and
 * restyle their buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    /// <summary>
    /// Slide speed in local units per second; at 60 fps each step is about 46.7 units.
    /// </summary>
    float speed = 2800;

    Transform logo;
    Transform settings;
    Text musicText;
    Text soundText;
    Image soundButton;
    Image musicButton;

    Vector3 logoStartpos;
    Vector3 settingsStartpos;

    /// <summary>
    /// Stays true after the first click, so Update keeps calling Open or Close each frame; both do
    /// nothing once the transforms sit at their targets.
    /// </summary>
    bool move;
    Color color;
    Image im;
    Sprite homeSprite;
    Sprite settingsSprite;
    /// <summary>
    /// True when the settings panel already sits at the logo's start, so the next Update slides
    /// things back with Close.
    /// </summary>
    bool opened;

    //--------------------------------------------------------------------------

    void Start()
    {
        im = gameObject.GetComponent<Image>();
        // The sprites are read before the two objects are deactivated, because GameObject.Find
        // returns only active objects.
        homeSprite = GameObject.Find("btnHome").GetComponent<SpriteRenderer>().sprite;
        settingsSprite = GameObject.Find("btnSett").GetComponent<SpriteRenderer>().sprite;

        GameObject.Find("btnHome").SetActive(false);
        GameObject.Find("btnSett").SetActive(false);
        logo = GameObject.Find("Logo").transform;
        // The logo's x is moved to RedBg's x before it is recorded, so logoStartpos is where the
        // settings panel stops when opening.
        logo.localPosition = new Vector3(GameObject.Find("RedBg").transform.localPosition.x, logo.localPosition.y, logo.localPosition.z);
        logoStartpos = logo.localPosition;
        settings = GameObject.Find("MoveSett").transform;
        settingsStartpos = settings.localPosition;

        musicText = GameObject.Find("MusicBut").GetComponentInChildren<Text>();
        soundText = GameObject.Find("SoundBut").GetComponentInChildren<Text>();
        musicButton = GameObject.Find("MusicBut").GetComponent<Image>();
        soundButton = GameObject.Find("SoundBut").GetComponent<Image>();
        GetTrueButtons();
    }

    #region Settings

    public void SettingsClick()
    {
        AnalyticsInit.LogEvent("Button_Settings_Click");
        // An exact float comparison works here because Open snaps the panel to exactly
        // logoStartpos.x when it arrives. A click while the panel is still sliding therefore
        // always selects Open.
        if (settings.localPosition.x == logoStartpos.x){
            opened = true;
            im.sprite = settingsSprite;
        }
        else{
            opened = false;
            im.sprite = homeSprite;
        }
        move = true;
    }

    public void Open()
    {
        // The logo moves right to settingsStartpos.x while the settings panel moves left to
        // logoStartpos.x, so the two swap places. Each is clamped when its next step would pass
        // the target.
        if (logo.localPosition.x < settingsStartpos.x){
            if (logo.localPosition.x + speed * Time.deltaTime > settingsStartpos.x)
                logo.localPosition = new Vector3(settingsStartpos.x, logo.localPosition.y, logo.localPosition.z);
            else
                logo.localPosition += new Vector3(speed * Time.deltaTime, 0, 0);
        }

        if (settings.localPosition.x > logoStartpos.x){
            if (settings.localPosition.x - speed * Time.deltaTime <= logoStartpos.x)
            {
                settings.localPosition = new Vector3(logoStartpos.x, settings.localPosition.y, settings.localPosition.z);
                move = true;
            }
            else
                settings.localPosition -= new Vector3(speed * Time.deltaTime, 0, 0);
        }
    }

    public void Close()
    {
        if (settings.localPosition.x < settingsStartpos.x){
            if (settings.localPosition.x + speed * Time.deltaTime > settingsStartpos.x)
                settings.localPosition = new Vector3(settingsStartpos.x, settings.localPosition.y, settings.localPosition.z);
            else
                settings.localPosition += new Vector3(speed * Time.deltaTime, 0, 0);
        }

        // Mirrors Open: the settings panel returns right to its start and the logo returns left to
        // its own start.
        if (logo.localPosition.x > logoStartpos.x){
            if (logo.localPosition.x - speed * Time.deltaTime <= logoStartpos.x)
            {
                logo.localPosition = new Vector3(logoStartpos.x, logo.localPosition.y, logo.localPosition.z);
                move = true;
            }
            else
                logo.localPosition -= new Vector3(speed * Time.deltaTime, 0, 0);
        }
    }

    public void MuteSounds()
    {
        if (SoundManager.Click)
        {
            // Click's presence is the guard, and the new state is the inverse of Click's current
            // mute flag. That state is written to every effect source, but not to Music.
            bool mute = SoundManager.Click.mute;
            if (mute)
                mute = false;
            else
                mute = true;
            SoundManager.Jump1.mute = mute;
            SoundManager.Jump2.mute = mute;
            SoundManager.Jump3.mute = mute;
            SoundManager.Click.mute = mute;
            SoundManager.Coin.mute = mute;
            SoundManager.Death.mute = mute;
            SoundManager.Lose.mute = mute;
            SoundManager.Teleport.mute = mute;
            SoundManager.Tramp.mute = mute;
            SoundManager.Victory.mute = mute;
            SoundManager.Door.mute = mute;
            SoundManager.Arrow.mute = mute;
            SoundManager.IceFall1.mute = mute;
            SoundManager.IceFall2.mute = mute;
            SoundManager.IceFall3.mute = mute;
            SoundManager.BoxHit.mute = mute;
            SoundManager.Drowning.mute = mute;
            SoundManager.Ouch.mute = mute;

            // Click plays after the flags change, so turning sounds off is silent and turning them
            // on gives an audible click.
            SoundManager.Click.Play();
            if (mute)
            {
                PlayerPrefs.SetInt("MuteSound", 1);
                soundText.text = "OFF";
                soundText.color = new Color(1, 1, 1);
                color = soundButton.color;
                // A muted button gets half its current alpha, so 1 becomes 0.5. Unmuting sets
                // alpha back to 1 rather than doubling it.
                color.a = color.a / 2;
                soundButton.color = color;
            }
            else
            {
                PlayerPrefs.SetInt("MuteSound", 0);
                soundText.text = "ON";
                soundText.color = new Color(0.7058824f, 0.91764706f, 0.23529412f);
                color = soundButton.color;
                color.a = 1;
                soundButton.color = color;
                // Unmuting also logs Sounds_Unmuted, in addition to the event below, whose name
                // ends with the label text ON or OFF.
                AnalyticsInit.LogEvent("Sounds_Unmuted");
            }
            AnalyticsInit.LogEvent("Sounds_Turned_" + soundText.text);
            PlayerPrefs.Save();
        }
    }

    public void MuteMusic()
    {
        if (SoundManager.Click)
        {
            // Music has its own pref key, and only Music.mute changes. The click then plays
            // according to the sound setting.
            bool mute = SoundManager.Music.mute;
            if (mute)
                mute = false;
            else
                mute = true;
            SoundManager.Music.mute = mute;
            SoundManager.Click.Play();
            if (mute)
            {
                PlayerPrefs.SetInt("MuteMusic", 1);
                musicText.text = "OFF";
                musicText.color = new Color(1, 1, 1);
                color = musicButton.color;
                color.a = color.a / 2;
                musicButton.color = color;
            }
            else
            {
                PlayerPrefs.SetInt("MuteMusic", 0);
                musicText.text = "ON";
                musicText.color = new Color(0.7058824f, 0.91764706f, 0.23529412f);
                color = musicButton.color;
                color.a = 1;
                musicButton.color = color;
            }
            AnalyticsInit.LogEvent("Music_Turned_" + musicText.text);
            PlayerPrefs.Save();
        }
    }

    private void GetTrueButtons()
    {
        // GetInt returns 0 for a missing key, so on a first run both toggles show ON at full
        // alpha.
        if (PlayerPrefs.GetInt("MuteSound") == 1)
        {
            soundText.text = "OFF";
            soundText.color = new Color(1, 1, 1);
            color = soundButton.color;
            color.a = color.a / 2;
            soundButton.color = color;
        }
        else
        {
            soundText.text = "ON";
            soundText.color = new Color(0.7058824f, 0.91764706f, 0.23529412f);
            color = soundButton.color;
            color.a = 1;
            soundButton.color = color;
        }
        //-------------------------
        if (PlayerPrefs.GetInt("MuteMusic") == 1)
        {
            musicText.text = "OFF";
            musicText.color = new Color(1, 1, 1);
            color = musicButton.color;
            color.a = color.a / 2;
            musicButton.color = color;
        }
        else
        {
            musicText.text = "ON";
            musicText.color = new Color(0.7058824f, 0.91764706f, 0.23529412f);
            color = musicButton.color;
            color.a = 1;
            musicButton.color = color;
        }
    }
    #endregion

    //--------------------------------------------------------------------------

    void Update()
    {
        if (move){
            if (!opened)
                Open();
            else
                Close();
        }
    }
}
