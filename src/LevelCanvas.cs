/*
 * Drives the end-of-level panel. Start builds the level label, shows failed or completed, zeroes
 * the score on death, saves a new best, and shrinks the panel and stars to zero. Update raises the
 * pause button, grows the panel and pops up to three stars in turn. After a one-second delay it
 * slides move left by 5 units and shows the buttons that match the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCanvas : MonoBehaviour
{
    private float pos;
    public GameObject move;
    public Transform stars;// level_choise_1star 2star 3star
    public GameObject buttons;// Memu restart next
    public GameObject buttons_dead;// Memu restart
    public Text text;//(completed or failed)
    public Text textlvl;// level
    private float timer;
    private string level;
    private bool start2;
    private bool start3;
    /// <summary>
    /// Static so other scripts can reach the panel; each Start overwrites it with its own object.
    /// </summary>
    public static GameObject end;
    private MainCubeScript Hero;

    // Use this for initialization
    void Start()
    {
        Hero = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<MainCubeScript>();
        end = gameObject;
        start2 = false;
        start3 = false;
        level = null;
        // Slide target: 5 units left of move's starting x.
        pos = move.transform.position.x - 5;

        timer = 1;
        // The label is built from levelNumber's elements from index 2 onward.
        for (int i = 0; i < MainCubeScript.levelNumber.Length; i++)
        {
            if (i < 2) continue; /* С 2 элемента мы определили левел */
            level += MainCubeScript.levelNumber[i]; 
        }
        // Zeroing the score on death, before the save below, means a failed run never records a
        // best.
        if (Hero.Dead == true)
        {
            Hero.Score = 0;
            GetComponentInParent<AudioListener>().enabled = false;
            if (SoundManager.Lose) { SoundManager.Lose.Play(); }
            stars.gameObject.SetActive(false);
            text.text = "failed";
        }
        else
            text.text = "completed";

        // A score of 0 shows no stars.
        if (Hero.Score == 0)
        {
            stars.gameObject.SetActive(false);
        }
        textlvl.text = level;
        // The key uses levelNumber as a whole, not the trimmed label. GetInt gives 0 for a missing
        // key and the test is strict, so only a higher score is saved: stored 2 and score 3 saves
        // 3.
        if (PlayerPrefs.GetInt("Score level" + MainCubeScript.levelNumber) < Hero.Score)
            PlayerPrefs.SetInt("Score level" + MainCubeScript.levelNumber, Hero.Score);
        /* Setting State */
        gameObject.transform.localScale = new Vector3(0, 0, gameObject.transform.localScale.z);
        foreach (Transform child in stars)
        {
            child.localScale = Vector3.zero;
        }
    }

    void Update()
    {
        //PauseButton
        if (PauseButton.btn)
        {
            // Raises the button at twice its speed until its local y reaches Resume.startpos.y,
            // then sets PauseButton.kill.
            if (PauseButton.btn.transform.localPosition.y < Resume.startpos.y)
            {
                PauseButton.btn.transform.position += new Vector3(0, PauseButton.speed * 2 * Time.deltaTime);
            }
            else
            {
                PauseButton.kill = true;
            }
        }

        // Grows at 2 per second to reach 1 in about 0.5 s; the stars wait for this.
        if (gameObject.transform.localScale.x < 1)
        {
            gameObject.transform.localScale += new Vector3(2 * Time.deltaTime, 2 * Time.deltaTime, 0);
        }
        else
        {
            foreach (Transform child in stars)
            {
                // A star grows at 200 per second to 82.89884, taking about 0.41 s. Its clamp sets
                // the flag that starts the next star, so the stars appear one after another.
                // Scores outside 0 to 3 match no case.
                switch (Hero.Score)
                {
                    case 0:break;
                    case 1:                    

                        if (child.name == "level_choise_1star")
                        {
                            child.gameObject.SetActive(true);
                            if (child.localScale.x < 82.89884f) 
                            {
                                child.localScale += new Vector3(200 * Time.deltaTime, 200 * Time.deltaTime, 0);
                            }
                            else
                            {
                                child.localScale = new Vector3(82.89884f, 82.89884f, 0);
                                start2 = true;
                            }
                        }

                        break;
                    case 2:
                        if (child.name == "level_choise_1star")
                        {
                            child.gameObject.SetActive(true);
                            if (child.localScale.x < 82.89884f)
                            {
                                child.localScale += new Vector3(200 * Time.deltaTime, 200 * Time.deltaTime, 0);
                            }
                            else
                            {
                                child.localScale = new Vector3(82.89884f, 82.89884f, 0);
                                start2 = true;
                            }
                        }
                        if (child.name == "level_choise_2star")
                        {
                            child.gameObject.SetActive(true);
                            if (start2)
                            {
                                if (child.localScale.x < 82.89884f)
                                {
                                    child.localScale += new Vector3(200 * Time.deltaTime, 200 * Time.deltaTime, 0);
                                }
                                else
                                {
                                    child.localScale = new Vector3(82.89884f, 82.89884f, 0);
                                    start3 = true;
                                }
                            }
                        }

                        break;
                    case 3:

                        if (child.name == "level_choise_1star")
                        {
                            child.gameObject.SetActive(true);
                            if (child.localScale.x < 82.89884f)
                            {
                                child.localScale += new Vector3(200 * Time.deltaTime, 200 * Time.deltaTime, 0);
                            }
                            else
                            {
                                child.localScale = new Vector3(82.89884f, 82.89884f, 0);
                                start2 = true;
                            }
                        }
                        if (child.name == "level_choise_2star")
                        {
                            child.gameObject.SetActive(true);
                            if (start2)
                            {
                                if (child.localScale.x < 82.89884f)
                                {
                                    child.localScale += new Vector3(200 * Time.deltaTime, 200 * Time.deltaTime, 0);
                                }
                                else
                                {
                                    child.localScale = new Vector3(82.89884f, 82.89884f, 0);
                                    start3 = true;
                                }
                            }
                        }
                        if (child.name == "level_choise_3star")
                        {
                            child.gameObject.SetActive(true);
                            if (start3)
                            {
                                if (child.localScale.x < 82.89884f)
                                {
                                    child.localScale += new Vector3(200 * Time.deltaTime, 200 * Time.deltaTime, 0);
                                }
                                else
                                {
                                    child.localScale = new Vector3(82.89884f, 82.89884f, 0);
                                }
                            }
                        }


                        break;
                }
            }
        }


        if (gameObject.activeInHierarchy)
        {
            // timer starts at 1 in Start and runs alongside the panel growth, so the slide begins
            // about a second after Start.
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                if (move.transform.position.x > pos)
                {
                    // Steps 0.1 units per frame along move's local x, so the speed depends on the
                    // frame rate. Once move passes pos, the matching button set is enabled every
                    // frame.
                    move.transform.Translate(new Vector3(-0.1f, 0, 0));
                }
                else
                {
                    if (Hero.Dead == true)
                    {
                        buttons_dead.SetActive(true);
                    }
                    else
                    {
                        buttons.SetActive(true);
                    }
                }
            }
        }


    }
}
