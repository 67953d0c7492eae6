/*
 * Manages a lives counter in PlayerPrefs, a real-time countdown that refills it, and random idle
 * animations. Start clamps the saved lives to the range 0 to maxlives, finds optional UI texts by
 * name, and starts Restore and Idle. SetDateRestore spends a life and, when none are left, stores
 * a refill moment time seconds ahead as separate date parts. Restore, run once per Start, rebuilds
 * that moment and shows the remaining mm:ss every real second. When the moment passes, it refills
 * to maxlives and slides CloseTimer to x = 10 through Close.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Timer : MonoBehaviour{

    /// <summary>
    /// time is the refill delay in seconds, 180 being three minutes; timermin and timersec hold the
    /// last countdown split.
    /// </summary>
    public static float time = 180,
                        timermin, 
                        timersec;

	public static int   maxlives = 5;
    private float seconds;

    Text txt;
    Text txt2;
    public static Text txtlives;
	public static Text txtlives2;

    GameObject CloseTimer;

    Animator anim;
    int prevAnimation;

    public void Start() {
        Time.timeScale = 1;
        Application.targetFrameRate = 60;
        if (!PlayerPrefs.HasKey("Lives"))
            PlayerPrefs.SetInt("Lives", maxlives);
        else {
            if (PlayerPrefs.GetInt("Lives") < 0)
                PlayerPrefs.SetInt("Lives", 0);
            if (PlayerPrefs.GetInt("Lives") > maxlives)
                PlayerPrefs.SetInt("Lives", maxlives);
        }
        if (GameObject.Find("CloseTimer") != null)
            CloseTimer = GameObject.Find("CloseTimer");
        if (GameObject.Find("textLives") != null)
            txtlives = GameObject.Find("textLives").gameObject.GetComponent<Text>();
        if (GameObject.Find("textLives2") != null)
            txtlives2 = GameObject.Find("textLives2").gameObject.GetComponent<Text>();
        if (GameObject.Find("textTimer") != null)
            txt = GameObject.Find("textTimer").gameObject.GetComponent<Text>();
        if (GameObject.Find("textTimer2") != null)
            txt2 = GameObject.Find("textTimer2").gameObject.GetComponent<Text>();
        // With lives left, CloseTimer is placed directly at x = 10, the same spot Close slides it
        // to.
        if (PlayerPrefs.GetInt("Lives") != 0 && CloseTimer)
            CloseTimer.transform.localPosition = new Vector3(10, CloseTimer.transform.localPosition.y, CloseTimer.transform.localPosition.z);
        if (txtlives)
            txtlives.text = CurrentLives().ToString();
        if (txtlives2)
            txtlives2.text = CurrentLives().ToString();
        StartCoroutine(Restore());
        StartCoroutine(Idle());
    }

    public static int CurrentLives() { return PlayerPrefs.GetInt("Lives"); }

    public static void SetDateRestore(){

        int lives = PlayerPrefs.GetInt("Lives");
        lives--;
        PlayerPrefs.SetInt("Lives", lives);

        // Overflow is carried upward by integer division. For example, at 10:58:30 second becomes
        // 30 + 180 = 210, giving minute 58 + 3 = 61 and second 30, then hour 11 and minute 1.
        if (lives <= 0){
            int second, minute, hour, day, month, year;
            second = DateTime.Now.Second + (int)time;
            minute = DateTime.Now.Minute;
            hour = DateTime.Now.Hour;
            day = DateTime.Now.Day;
            month = DateTime.Now.Month;
            year = DateTime.Now.Year;
            if (second >= 60){
                minute = minute + second / 60;
                second = second - second / 60 * 60;
            }
            if (minute >= 60){
                hour = hour + minute / 60;
                minute = minute - minute / 60 * 60;
            }
            if (hour >= 24){
                day = day + hour / 24;
                hour = hour - hour / 24 * 24;
            }
            if (day > DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month)){
                month = month + day / DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                day = day - day / DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month) * DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
            }
            if (month > 12){
                year = year + month / 12;
                month = month - month / 12 * 12;
            }
            PlayerPrefs.SetInt("resyear", year);
            PlayerPrefs.SetInt("resmonth", month);
            PlayerPrefs.SetInt("resday", day);
            PlayerPrefs.SetInt("reshour", hour);
            PlayerPrefs.SetInt("resminute", minute);
            PlayerPrefs.SetInt("ressecond", second);
        }
    }

    IEnumerator Restore()
    {
        // Acts only when no lives are left at Start; the stored parts must form a valid date for
        // the DateTime constructor.
        if (PlayerPrefs.GetInt("Lives") <= 0){
            DateTime resdate = new DateTime(PlayerPrefs.GetInt("resyear"), PlayerPrefs.GetInt("resmonth"), PlayerPrefs.GetInt("resday"), PlayerPrefs.GetInt("reshour"), PlayerPrefs.GetInt("resminute"), PlayerPrefs.GetInt("ressecond"));
            while (true){
                if (resdate.Subtract(DateTime.Now).TotalSeconds < 0){
                    PlayerPrefs.SetInt("Lives", maxlives);
                    if (txtlives)
                        txtlives.text = maxlives.ToString();
                    if (txtlives2)
                        txtlives2.text = maxlives.ToString();
                    StartCoroutine(Close());
                    yield break;
                }
                else if (txtlives && txtlives.text == maxlives.ToString())
                {
                    StartCoroutine(Close());
                    yield break;
                }
                else{
                    // For example, 125.7 seconds left gives timermin 2 and timersec 5.7, shown as
                    // 02:05; minutes above 9 get no leading zero.
                    timersec = (float)resdate.Subtract(DateTime.Now).TotalSeconds;
                    timermin = (int)(timersec / 60);
                    timersec = (timersec - timermin * 60);
                    if (timersec < 10) {
                        if (txt != null){
                            if (timermin > 9)
                                txt.text = ((int)timermin) + ":0" + ((int)timersec);
                            else
                                txt.text = "0" + ((int)timermin) + ":0" + ((int)timersec);
                        }
                    }
                    else {
                        if (txt != null){
                            if (timermin > 9)
                                txt.text = ((int)timermin) + ":" + ((int)timersec);
                            else
                                txt.text = "0" + ((int)timermin) + ":" + ((int)timersec);
                        }
                    }
                    if (txt2 && txt)
                        txt2.text = txt.text;
                    // A realtime wait keeps the countdown ticking when Time.timeScale is zero.
                    yield return new WaitForSecondsRealtime(1f);
                }
            }
        }
    }

    IEnumerator Close(){
        // 20 units per second of scaled time; starting 100 units left of x = 10, the slide takes
        // about five seconds.
        int speed = 20;
        while (CloseTimer){
            if (CloseTimer.transform.localPosition.x + speed * Time.deltaTime > 10){
                CloseTimer.transform.localPosition = new Vector3(10, CloseTimer.transform.localPosition.y, CloseTimer.transform.localPosition.z);
                yield break;
            }
            else{
                CloseTimer.transform.localPosition += new Vector3(speed * Time.deltaTime, 0, 0);
            }
            yield return null;
        }
    }

    IEnumerator Idle()
    {
        // Waits one frame before looking up Skin1-2, which has to be active in the scene by then.
        yield return null;
        anim = GameObject.Find("Skin1-2").GetComponentInChildren<Animator>();
        while(true){
            // Integer Range excludes the top, so the wait is 14 to 39 seconds and idle is 2 to 4.
            yield return new WaitForSeconds(UnityEngine.Random.Range(14, 40));
            int idle = UnityEngine.Random.Range(2, 5);       // от 2 до 4, так и задумывалось!
            // A repeat of the last clip is changed: 2 becomes 3, 3 becomes 4 and 4 becomes 3, so
            // the same idle never plays twice in a row. prevAnimation starts at 0, so the first
            // pick is kept.
            if (idle == prevAnimation){
                if (idle != 4)
                    idle++;
                else
                    idle = 3;
            }
            anim.Play("idle"+idle);
            prevAnimation = idle;
        }
    }
}
