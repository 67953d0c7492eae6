/*
 * Runs an ice platform that picks one of three brick variants at random and fades it in. When the
 * grounded player touches or leaves it, the platform shakes, flashes cracks, shows shards, drops
 * its collider, and lets the shards fall and fade. Start caches each variant's crack sprites,
 * shard transforms and shard positions into fixed-size arrays and gives every shard a shuffled
 * fall speed. ChooseRandom points the method fields at the chosen variant. Update steps the fall
 * sound, the fade-in, the RandomStart respawn countdown and the IceMethod collapse every frame.
 * The end flag hands control from the collapse back to RandomStart.
 */
using UnityEngine;

public class IcePlatform : MonoBehaviour
{
    /*
        ice3[st3(all), st2]
        ice2[st3(all), st2]
        ice1[st3(all), st2]

        st3[f1, f2, ..]
        st2[7, 8, 9..]
    */

    // Time (секунды)
    private float timer1 = 0.2f;
    /// <summary>
    /// timer1 to timer4 time the collapse stages in order: wait, shake, cracks, shards. RandomStart
    /// reloads them to these values.
    /// </summary>
    private float timer2 = 0.3f;
    private float timer3 = 0.3f;
    private float timer4 = 0.3f;
    /// <summary>
    /// Seconds between the shards fading out and the next variant appearing. RandomStart counts it
    /// down in place and restores it from savetimer.
    /// </summary>
    public float timerReset = 3F;

    // Прозрачность
    private SpriteRenderer i1, i2, i3;
    private SpriteRenderer[] sp;

    /// <summary>
    /// Sets both the band and the step of the MoveSt shake, scaled by frame time.
    /// </summary>
    private float k = 7;
    /// <summary>
    /// Sizes must match each variant's children: 6, 5 and 8 sprites under both st2 and st3 for
    /// bricks 01, 02 and 03. SetTransformSpeed indexes without bounds checks, so more children
    /// throw, and fewer leave null entries that Sprite dereferences.
    /// </summary>
    private SpriteRenderer[] st21sprite = new SpriteRenderer[6],
        st22sprite = new SpriteRenderer[5],
        st23sprite = new SpriteRenderer[8];

    /// <summary>
    /// Per shard: its sprite, its fall step per frame, and the world position taken in Start for
    /// RandomStart to restore.
    /// </summary>
    private SpriteRenderer[] st31sprite = new SpriteRenderer[6]; private float[] st31speed = new float[6]; private Vector3[] st31pos = new Vector3[6];
    private Transform[] st31t = new Transform[6];
    private SpriteRenderer[] st32sprite = new SpriteRenderer[5]; private float[] st32speed = new float[5]; private Vector3[] st32pos = new Vector3[5];
    private Transform[] st32t = new Transform[5];
    private SpriteRenderer[] st33sprite = new SpriteRenderer[8]; private float[] st33speed = new float[8]; private Vector3[] st33pos = new Vector3[8];
    private Transform[] st33t = new Transform[8];

    // Для всего скрипта
    private Color c, c2, c1, c3;

    private BoxCollider2D boxcol;
    private bool movingDown;
    private bool end;
    private Transform iceblock;
    private float savetimer;
    private MainCubeScript Hero;
    private bool ice;
    /// <summary>
    /// The collapse raises playSound each frame once shards fall. soundPlayed holds PlaySound to
    /// one clip until ChooseRandom clears both flags.
    /// </summary>
    private bool playSound;
    private bool soundPlayed;

    private GameObject ice1, ice2, ice3;
    private GameObject st2, st3;

    //method iceMethod
    private SpriteRenderer methodSprite;
    /// <summary>
    /// These fields alias the arrays of the chosen variant, so IceMethod acts on whichever brick is
    /// active.
    /// </summary>
    private SpriteRenderer[] methodSprite2;
    private SpriteRenderer[] methodSprite3;
    private Transform[] methodTransform;
    private float[] methodSpeed;

    // Проверка для перемещения в стартовую позицию
    private Vector3 startpos;
    /// <summary>
    /// Guards one-off snaps back to startpos in IceMethod, and is cleared whenever something is
    /// shaken off it.
    /// </summary>
    private bool onstartpos;

    /// <summary>
    /// Which variant (1 to 3) is active, so RandomStart knows whose shards to restore.
    /// </summary>
    private int trueice;
    private bool govisible;

    // Use this for initialization
    void Start()
    {
        playSound = false; soundPlayed = false;

        Hero = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<MainCubeScript>();
        govisible = false;
        boxcol = GetComponent<BoxCollider2D>();
        // The collider stays off until the first fade-in enables it.
        boxcol.enabled = false;
        movingDown = false;

        // All three brick children must exist, since ChooseRandom uses ice1, ice2 and ice3
        // unconditionally.
        foreach (Transform child in gameObject.transform)
        {
            if (child.name == "ice_brick_01_full")
            {
                ice1 = child.gameObject;
                i1 = child.GetComponent<SpriteRenderer>();
                Color ic = i1.color;
                ic.a = 0;
                i1.color = ic;
            }
            if (child.name == "ice_brick_02_full")
            {
                ice2 = child.gameObject;
                i2 = child.GetComponent<SpriteRenderer>();
                Color ic = i2.color;
                ic.a = 0;
                i2.color = ic;
            }
            if (child.name == "ice_brick_03_full")
            {
                ice3 = child.gameObject;
                i3 = child.GetComponent<SpriteRenderer>();
                Color ic = i3.color;
                ic.a = 0;
                i3.color = ic;
            }
        }

        
        // timerReset is consumed as a countdown, so its starting value is kept here.
        savetimer = timerReset;

        /* ^ Setting State */

        SetTransformSpeed("ice_brick_01_full", st21sprite, st31sprite, st31t, st31speed, st31pos);
        SetTransformSpeed("ice_brick_02_full", st22sprite, st32sprite, st32t, st32speed, st32pos);
        SetTransformSpeed("ice_brick_03_full", st23sprite, st33sprite, st33t, st33speed, st33pos);
        //^ Устанавливаем начальные значения скоростей и позиций для каждого спрайта по разным типам
        ChooseRandom();
    }

    /// <summary>
    /// ice stays true until RandomStart or ChooseRandom clears it, so repeat touches are ignored
    /// mid-collapse.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player" && ice == false && Hero.Grounded)
        {
            ice = true;
            movingDown = false;
        }
    }
    /// <summary>
    /// Leaving while grounded arms the collapse too, so it starts even if the player was not
    /// grounded on entry.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player" && ice == false && Hero.Grounded)
        {
            ice = true;
            movingDown = false;
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle in place. The integer Random.Range excludes its upper bound, so rnd
    /// falls in 0..i.
    /// </summary>
    void RandomSpeed (float[] speed)
    {
        for(int i = speed.Length - 1; i >= 0; i--)
        {
            int rnd = Random.Range(0, i + 1);
            float temp = speed[rnd];
            speed[rnd] = speed[i];
            speed[i] = temp;
        }
    }

    void ChooseRandom()
    {
        // Иначе звук будет повторяться
        playSound = false; soundPlayed = false;
        ice1.SetActive(false);
        ice2.SetActive(false);
        ice3.SetActive(false);
        // Yields 1, 2 or 3, and the same variant can come up twice in a row.
        int rnd = Random.Range(1, 4);
        trueice = rnd;
        switch (rnd) /* Присваиваем значения для ICE1 ICE2 ICE3 */
        {
            case 1:
                ice1.SetActive(true);
                Color ic = i1.color;
                ic.a = 0;
                i1.color = ic;
                startpos = ice1.transform.position;
                iceblock = ice1.transform;
                methodSprite = i1;
                methodSprite2 = st21sprite;
                methodSprite3 = st31sprite;
                methodTransform = st31t;
                methodSpeed = st31speed;
                break;
            case 2:
                ice2.SetActive(true);
                Color ic2 = i2.color;
                ic2.a = 0;
                i2.color = ic2;
                startpos = ice2.transform.position;
                iceblock = ice2.transform;
                methodSprite = i2;
                methodSprite2 = st22sprite;
                methodSprite3 = st32sprite;
                methodTransform = st32t;
                methodSpeed = st32speed;
                break;
            case 3:
                ice3.SetActive(true);
                Color ic3 = i3.color;
                ic3.a = 0;
                i3.color = ic3;
                startpos = ice3.transform.position;
                iceblock = ice3.transform;
                methodSprite = i3;
                methodSprite2 = st23sprite;
                methodSprite3 = st33sprite;
                methodTransform = st33t;
                methodSpeed = st33speed;
                break;
        }
        // govisible makes Update fade the new brick in. Its st2 and st3 groups stay hidden until
        // IceMethod enables them.
        govisible = true;
        ice = false;
        end = false;
        /* ^ Присваиваем значения для ICE1 ICE2 ICE3 */
        foreach (Transform child in iceblock)
        {
            if (child.name == "st2")
            {
                child.gameObject.SetActive(false);
            }
            if (child.name == "st3")
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs every frame while end is set and returns until timerReset (3 s by default) has elapsed.
    /// Then it reloads the stage timers, restores the fallen shards and picks a new variant, whose
    /// ChooseRandom call clears end.
    /// </summary>
    void RandomStart()
    {
        if (timerReset > 0) { timerReset -= Time.deltaTime; return; } else { timerReset = savetimer; }
        ice = false;
        timer1 = 0.2f;
        timer2 = 0.3f;
        timer3 = 0.3f;
        timer4 = 0.3f;

        // Only the variant that just fell had its shards moved, so only its stored positions are
        // written back.
        switch (trueice)
        {
            case 1:
                for (int i = 0; i < st31t.Length; i++)
                {
                    st31t[i].position = st31pos[i];
                }
                break;
            case 2:
                for (int i = 0; i < st32t.Length; i++)
                {
                    st32t[i].position = st32pos[i];
                }
                break;
            case 3:
                for (int i = 0; i < st33t.Length; i++)
                {
                    st33t[i].position = st33pos[i];
                }
                break;
            default:
                break;

        }
        ChooseRandom();
    }

    /// <summary>
    /// Fills the arrays from the brick named blockName, in hierarchy order: st2 children supply
    /// crack sprites, and st3 children supply shard transforms, world positions and sprites.
    /// </summary>
    void SetTransformSpeed(string blockName, SpriteRenderer[] sprite2, SpriteRenderer[] sprite3, Transform[] t, float[] speed, Vector3[] position)
    {
        int c2 = 0;
        int c3 = 0;

            foreach (Transform child in gameObject.transform)
            {
                if (child.name == blockName)
                {
                    foreach (Transform child2 in child)
                    {
                        if (child2.name == "st2")
                        {
                            foreach (Transform child3 in child2)
                            {
                                sprite2[c2] = child3.GetComponent<SpriteRenderer>();
                                c2++;
                            }
                        }
                        if (child2.name == "st3")
                        {
                            foreach (Transform child3 in child2)
                            {
                                t[c3] = child3;
                                position[c3] = child3.position;
                                sprite3[c3] = child3.GetComponent<SpriteRenderer>();
                                c3++;
                            }
                        }
                    }
                }
            //^ Нашли ice1, 2, 3 и записали его childrens
            }
        // Speeds are shuffled only here in Start, so every later cycle reuses the same assignment.
        for (int i = sprite3.Length - 1; i >= 0; i--)
        {
            speed[i] = 0.015f * (i + 1); // присваиваем, например: 0.015(i=0) * 1; 0.015(i=1) * 2; 0.015(i=5) * 6...
        }
        RandomSpeed(speed);
    }

    /// <summary>
    /// Shakes a transform around startpos using the shared movingDown flag. It rises k/2·dt while
    /// below startpos.y + k·dt, then sinks while above startpos.y − k·dt. At 60 fps that is a band
    /// of about ±0.117 units with steps of about 0.058. The brick and st2 share the flag.
    /// </summary>
    void MoveSt(Transform ice)
    {
        if (ice.position.y < startpos.y + k * Time.deltaTime && !movingDown)
        {
            // Плавное двежение по Y
            ice.position += new Vector3(0, (k / 2) * Time.deltaTime);
        }
        else movingDown = true;
        if (ice.position.y > startpos.y - k * Time.deltaTime && movingDown)
        {
            // Плавное двежение по Y
            ice.position -= new Vector3(0, (k / 2) * Time.deltaTime);
        }
        else movingDown = false;
    }

    void PlaySound()
    {
        if (!soundPlayed)
        {
            switch (Random.Range(1, 4))
            {
                case 1: if (SoundManager.IceFall1) { SoundManager.IceFall1.Play(); } break;
                case 2: if (SoundManager.IceFall2) { SoundManager.IceFall2.Play(); } break;
                case 3: if (SoundManager.IceFall3) { SoundManager.IceFall3.Play(); } break;
            }
            soundPlayed = true;
        }
    }

    /// <summary>
    /// Enables the collider and raises alpha by 2 per second, so a brick at 0 is fully visible
    /// after about 0.5 s. At 1 the alpha is clamped and govisible cleared.
    /// </summary>
    void VisibleAfterRandomStart(SpriteRenderer ice)
    {
        boxcol.enabled = true;
        c1 = ice.color;
        c1.a += 2f * Time.deltaTime;
        ice.color = c1;
        if (c1.a >= 1)
        {
            govisible = false;
            c1.a = 1;
            ice.color = c1;
        }
    }

    /// <summary>
    /// Callers pass 0 or 1 to hide or show a whole group.
    /// </summary>
    void Sprite(int x, SpriteRenderer[] sprite)
    {
        for (int i = 0; i < sprite.Length; i++) // Перебираем массив спрайтов
        {
            Color c = sprite[i].color;
            c.a = x;
            sprite[i].color = c;
        }
    }

    void IceMethod(SpriteRenderer sprite, SpriteRenderer[] sprite2, SpriteRenderer[] sprite3, Transform[] t3, float[] speed)
    {
        // ice1 -> st2(0, 1, 2..7) "Скрытие"|
        // ice1 -> st3(1(0), 2(1), 3(2).., 6(5)) "Падение"                 |
        #region
        if (timer1 > 0)
        {
            // Stage 1 waits timer1 (0.2 s) and does nothing else.
            timer1 -= Time.deltaTime;
            return;
        }
        if (timer2 > 0)
        {
            // Stage 2 shakes the whole brick for timer2 (0.3 s).
            MoveSt(iceblock);
            onstartpos = false;
            timer2 -= Time.deltaTime;
            return;
        }
        else
        {
            // Snaps the brick back once, since MoveSt leaves it wherever its last step ended.
            if (!onstartpos)
            {
                iceblock.transform.position = startpos;
                onstartpos = true;
            }
            foreach (Transform child in iceblock)
            {
                c2 = sprite.color;
                c2.a = 0;
                sprite.color = c2;
                #region st2
                if (child.name == "st2")
                {
                    child.gameObject.SetActive(true);
                    MoveSt(child);
                    onstartpos = false;

                    for (int i = 0; i < sprite2.Length; i++)
                    {

                        if (timer3 > 0)
                        {
                            Sprite(1, sprite2);
                        }
                        else
                        {
                            Sprite(0, sprite2);
                        }
                    }
                }
                // Stage 3 shows the cracks for timer3 (0.3 s). The countdown runs only on the st2
                // child, so it drops once per frame.
                if (timer3 > 0)
                {
                    if (child.name == "st2")
                        timer3 -= Time.deltaTime;
                }
                else
                {
                    if (child.name == "st2" && child.gameObject.activeInHierarchy && !onstartpos)
                    {
                        // Once the cracks end, st2 is sent home and hidden.
                        child.transform.position = startpos;
                        onstartpos = true;
                        Sprite(0, sprite2);
                        c2.a = 0;
                        sprite.color = c2;
                    }
                #endregion
                    #region st3
                    // Stage 4 sits in the else branch, so shards appear only after timer3 has
                    // expired.
                    if (child.name == "st3")
                    {
                        child.gameObject.SetActive(true);
                        for (int i = 0; i < sprite3.Length; i++)
                        {
                            c = sprite3[i].color;
                            if (timer4 > 0)
                            {
                                // timer4 (0.3 s) keeps every shard visible, and is decreased only
                                // at i == 0.
                                if (i == 0)
                                    timer4 -= Time.deltaTime;
                                c.a = 1;
                                sprite3[i].color = c;
                            }
                            else
                            {
                                // After the shards' window the collider goes off so the player
                                // falls, and the fall sound is requested.
                                boxcol.enabled = false;

                                playSound = true;

                                for (int j = 0; j < t3.Length; j++)
                                {
                                    // Each shard moves down by its own speed per frame, done only
                                    // on the i == 0 pass so each frame moves them once.
                                    if (i == 0)
                                        t3[j].Translate(new Vector2(0, -speed[j]));
                                }

                                // Each shard loses one unit of alpha per second. A shard reaching
                                // 0 sets end and hides st3.
                                if (c.a > 0)
                                {
                                    c.a -= Time.deltaTime;
                                    sprite3[i].color = c;
                                }
                                else
                                {
                                    c.a = 0;
                                    sprite3[i].color = c;
                                    end = true;
                                    child.gameObject.SetActive(false);
                                }

                            }
                        }
                    }
                    #endregion
                }
            }
        }
        #endregion
    }

    void Update()
    {
        if (playSound) { PlaySound(); }

        if (govisible) { VisibleAfterRandomStart(methodSprite); }

        if (end) { RandomStart(); }

        // ice stays true during RandomStart's countdown, so IceMethod keeps running until the
        // respawn.
        if (ice)
        {
            IceMethod(methodSprite, methodSprite2, methodSprite3, methodTransform, methodSpeed);

            
        }
    }
}
