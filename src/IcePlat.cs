using UnityEngine;

public class IcePlat : MonoBehaviour
{
    private float k = 0.07f;
    private float icetimer;
    private float tt = 0.1f;
    private float ttt = 0.2f;
    private float ttt3 = 0.4f;
    private float ttt4 = 0.2f;
    public float timer = 0.8f;
    public float remembertcol = 2F; // need!
    private float timercol;
    private bool iff;
    private bool end;
    private Transform iceblock;
    private bool ice;
    private float x;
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
        Hero = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<MainCubeScript>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player" && ice == false && Hero.Grounded)
        {
            print("plsdie");
            icetimer = timer;
            timercol = remembertcol;
            ice = true;
            iff = false;

        }

    }
    // Update is called once per frame
    void Update()
    {
        if (ice)
        {
            if (tt > 0)
            {
                tt -= Time.deltaTime;
            }
            if (ttt3 > 0)
            {
                ttt3 -= Time.deltaTime;
            }
            if (icetimer > 0)
            {
                icetimer -= Time.deltaTime;
            }


            if (ttt > 0)
            {
                ttt -= Time.deltaTime;
            }
            else
            {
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
                            if (ttt3 > 0)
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
                    if (child.name == "st3"&& ttt3 < 0)
                    {
                        foreach (Transform child2 in child)
                        {
                            SpriteRenderer col = child2.GetComponent<SpriteRenderer>();
                            Color c = col.color;
                            if (ttt4>0)
                            {
                                if (child2 == child.GetChild(0))
                                    ttt4 -= Time.deltaTime;
                                c.a = 1;
                                col.color = c;
                            }
                            else if(c.a > 0)
                            {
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
                        if (ttt4 <= 0)
                        {
                            child.transform.Translate(new Vector2(0, -0.4f));
                            if (child.position.y < startpos.y - 15 && end)
                            {
                                if (timercol > 0)
                                {
                                    timercol -= Time.deltaTime;
                                }
                                else if(x< 1)
                                {
                                    x += 0.08f;
                                    cM.a += x;
                                    iceM.color = cM;
                                }
                                else
                                {
                                    x = 0;
                                    gameObject.transform.position = startpos;
                                    child.transform.position = startpos;
                                    cM.a = 1;
                                    iceM.color = cM;
                                    GetComponent<BoxCollider2D>().enabled = true;
                                    tt = 0.1f;
                                    ttt = 0.2f;
                                    ttt3 = 0.4f;
                                    ttt4 = 0.2f;
                                    timer = 0.8f;
                                    ice = false;
                                    end = false;

                                }
                            }
                        }
                    }
                }
            }
            if (ttt3 > 0)
            {
                if (gameObject.transform.position.y < startpos.y+k&&!iff && tt<0)
                {
                    gameObject.transform.position += new Vector3(0, k);
                }
            }
            else
            {
                gameObject.transform.position = startpos;
            }
            if (ttt4 < 0)
            {
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }

    }
}
