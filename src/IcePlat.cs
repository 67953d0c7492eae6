/*
 * Makes a platform collapse and then respawn after the grounded player lands on it. The block's
 * own sprite is hidden, the crack sprites under st2 flash, and the shard sprites under st3 appear,
 * drop and fade while the collider is off. After a pause the block fades back in and its timers
 * are restored. All the countdowns start at the same touch and run side by side, so the stages are
 * ordered only by their lengths: cracks from about 0.2 s to 0.4 s, shards from 0.4 s.
 */
using UnityEngine;

public class IcePlat : MonoBehaviour
{
    private float k = 0.07f;
    private float icetimer;
    private float riseDelay = 0.1f;
    private float breakDelay = 0.2f;
    private float crackTime = 0.4f;
    private float shardTime = 0.2f;
    public float timer = 0.8f;
    /// <summary>
    /// Seconds to wait, once the shards have dropped out of range, before the block starts fading
    /// back in. The touch handler copies it into timercol.
    /// </summary>
    public float remembertcol = 2F; // need!
    private float timercol;
    private bool movingDown;
    private bool end;
    private Transform iceblock;
    private bool ice;
    private float alphaStep;
    private Vector3 startpos;
    private MainCubeScript Hero;


    // Use this for initialization
    void Start()
    {
        ice = false;
        timercol = 0;
        icetimer = 0;
        startpos = gameObject.transform.position;
        iceblock = GetComponent<Transform>();
        end = false;
        // Needs an object tagged Player that carries MainCubeScript, because the touch test reads
        // its Grounded flag.
        Hero = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<MainCubeScript>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Only a grounded landing arms the sequence. The ice flag blocks later touches until the
        // reset branch clears it.
        if (col.gameObject.tag == "Player" && ice == false && Hero.Grounded)
        {
            print("plsdie");
            icetimer = timer;
            timercol = remembertcol;
            ice = true;
            movingDown = false;

        }

    }
    // Update is called once per frame
    void Update()
    {
        if (ice)
        {
            // riseDelay gates the lift further down. crackTime sets how long the cracks show and
            // when the shards take over.
            if (riseDelay > 0)
            {
                riseDelay -= Time.deltaTime;
            }
            if (crackTime > 0)
            {
                crackTime -= Time.deltaTime;
            }
            if (icetimer > 0)
            {
                icetimer -= Time.deltaTime;
            }


            if (breakDelay > 0)
            {
                breakDelay -= Time.deltaTime;
            }
            else
            {
                // Once breakDelay runs out, the block's own sprite is set to alpha 0 on every
                // child pass. Only the crack and shard children stay visible.
                foreach (Transform child in iceblock)
                {
                    SpriteRenderer iceM = iceblock.GetComponent<SpriteRenderer>();
                    Color cM = iceM.color;
                    cM.a = 0;
                    iceM.color = cM;
                    if (child.name == "st2")
                    {
                        foreach (Transform child2 in child)
                        {
                            SpriteRenderer col = child2.GetComponent<SpriteRenderer>();
                            Color c = col.color;
                            if (crackTime > 0)
                            {

                                c.a = 1;
                                col.color = c;

                            }
                            else
                            {
                                c.a = 0;
                                col.color = c;
                            }
                        }
                    }
                    // Shards need crackTime below zero, while cracks need it above zero, so the
                    // two never show in the same frame.
                    if (child.name == "st3"&& crackTime < 0)
                    {
                        foreach (Transform child2 in child)
                        {
                            SpriteRenderer col = child2.GetComponent<SpriteRenderer>();
                            Color c = col.color;
                            if (shardTime>0)
                            {
                                // All shards share shardTime, so it is decreased only on the first
                                // shard, once per frame.
                                if (child2 == child.GetChild(0))
                                    shardTime -= Time.deltaTime;
                                c.a = 1;
                                col.color = c;
                            }
                            else if(c.a > 0)
                            {
                                // Each shard loses one unit of alpha per second, taking about 1 s
                                // from 1 to 0. Reaching 0 sets end.
                                c.a -= Time.deltaTime;
                                col.color = c;
                            }
                            else
                            {
                                c.a = 0;
                                col.color = c;
                                end = true;
                            }

                        }
                        if (shardTime <= 0)
                        {
                            // The st3 group drops 0.4 units per frame, so how fast it falls
                            // depends on the frame rate.
                            child.transform.Translate(new Vector2(0, -0.4f));
                            // Respawn waits until the group is more than 15 units below the start
                            // and a shard has fully faded.
                            if (child.position.y < startpos.y - 15 && end)
                            {
                                if (timercol > 0)
                                {
                                    timercol -= Time.deltaTime;
                                }
                                else if(alphaStep< 1)
                                {
                                    // cM was zeroed above for this child, so the alpha shown
                                    // equals alphaStep: 0.08, 0.16 and so on, reaching 1.04 on the
                                    // 13th frame. The next frame takes the reset branch.
                                    alphaStep += 0.08f;
                                    cM.a += alphaStep;
                                    iceM.color = cM;
                                }
                                else
                                {
                                    alphaStep = 0;
                                    // Puts the block and the st3 group back at startpos and
                                    // restores full alpha and the collider. It reloads every
                                    // countdown except icetimer and timercol, which the next touch
                                    // sets.
                                    gameObject.transform.position = startpos;
                                    child.transform.position = startpos;
                                    cM.a = 1;
                                    iceM.color = cM;
                                    GetComponent<BoxCollider2D>().enabled = true;
                                    riseDelay = 0.1f;
                                    breakDelay = 0.2f;
                                    crackTime = 0.4f;
                                    shardTime = 0.2f;
                                    timer = 0.8f;
                                    ice = false;
                                    end = false;

                                }
                            }
                        }
                    }
                }
            }
            if (crackTime > 0)
            {
                // While cracks show and riseDelay has passed, the block is lifted by k (0.07) per
                // frame until it is no longer below startpos.y + k. When crackTime runs out it
                // snaps back.
                if (gameObject.transform.position.y < startpos.y+k&&!movingDown && riseDelay<0)
                {
                    gameObject.transform.position += new Vector3(0, k);
                }
            }
            else
            {
                gameObject.transform.position = startpos;
            }
            if (shardTime < 0)
            {
                // After the shards' window the collider is disabled so the player drops through.
                // Only the reset branch turns it back on.
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }

    }
}
