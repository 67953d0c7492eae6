/*
 * A lava platform that burns a grounded player standing on it. Contact starts the lava-run
 * animation and fire effect. Staying on it plays the hurt sound and counts down ftim seconds
 * before marking the player dead. Update fades the sprite in during contact and out afterwards.
 * Leaving resets the timer, sound and animation.
 */
using UnityEngine;

public class FirePlatform : MonoBehaviour
{

    SpriteRenderer sp;
    bool coll, animationPlaying;
    /// <summary>
    /// Seconds of contact before death; also the sprite's fade time.
    /// </summary>
    float ftim = 0.75f;
    float firetimer;
    Color color;
    MainCubeScript Hero;

    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
        coll = false;
        firetimer = ftim;

        Hero = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<MainCubeScript>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!Hero.Grounded) 
            return;
        if (col.gameObject.tag == "Player")
        {
            Hero.anim.SetTrigger("Lava");
            Hero.anim.Play("LavaRun");
            Hero.fireEffect.SetActive(true);
            animationPlaying = true;
            coll = true;
            Debug.Log("FIRE FIRE FIRE");
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if(Hero.Grounded)
        if (col.gameObject.tag == "Player")
        {
            coll = true;

            if(SoundManager.Ouch)
                if (!SoundManager.Ouch.isPlaying)
                    SoundManager.Ouch.Play();

            // Covers a landing that was not grounded at OnCollisionEnter2D, so the effect still
            // starts once the player is grounded.
            if (!animationPlaying)
            {
                Hero.anim.SetTrigger("Lava");
                Hero.anim.Play("LavaRun");
                Hero.fireEffect.SetActive(true);
                animationPlaying = true;
            }

            // The countdown runs only on grounded frames, and Exit resets it, so 0.75 seconds must
            // pass within one stay.
            if (firetimer > 0f)
                firetimer -= Time.deltaTime;
            else
            {
                Hero.DeathFrom = "Fire Platform";
                Hero.Dead = true;
            }
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            Hero.anim.SetTrigger("Run");
            Hero.fireEffect.SetActive(false);
            animationPlaying = false;
            coll = false;
            firetimer = ftim;
            if (SoundManager.Ouch)
                SoundManager.Ouch.Stop();
        }
    }

    void Update()
    {
        color = sp.color;
        // Alpha changes by 1/ftim per second, so a full fade takes ftim seconds.
        if (coll)
        {
            if (color.a > 1f)
                return;
            color.a += (1f / ftim) * Time.deltaTime;
            sp.color = color;
        }
        else
        {
            if (color.a < 0f) return;
            color.a -= (1f / ftim) * Time.deltaTime;
            sp.color = color;
        }
    }
}
