/*
 * Moves the player to a linked exit point when it enters this trigger, with a short
 * grow-and-shrink effect on both ends. On entry, both transforms are scaled by 1.25 in x and y,
 * the hero is marked not grounded and the teleport sound plays if it is set. When any collider
 * leaves, EndScale waits 0.2 seconds and then shrinks both ends back toward this entrance's
 * starting scale.
 */
using System.Collections;
using UnityEngine;

public class Teleport : MonoBehaviour {

    [SerializeField]
    Transform exitPoint;
    Vector3 startScale;
    Vector3 maxScale;
    MainCubeScript Hero;
    /// <summary>
    /// Shrink rate in scale units per second; at 60 fps each step removes about 0.083.
    /// </summary>
    int k = 5;

    //--------------------------------------------------------------------------

    void Start()
    {
        Hero = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<MainCubeScript>();
        startScale = gameObject.transform.localScale;
        maxScale = startScale * 1.3f;
    }

    //--------------------------------------------------------------------------
    
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Repeated entries compound before the shrink finishes: two in a row give 1.5625 times
            // the size.
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * 1.25f, gameObject.transform.localScale.y * 1.25f, gameObject.transform.localScale.z);
            exitPoint.localScale = new Vector3(exitPoint.localScale.x * 1.25f, exitPoint.localScale.y * 1.25f, exitPoint.localScale.z);
            Hero.Grounded = false;
            if (SoundManager.Teleport)
            {
                SoundManager.Teleport.Play();
            }
            // Both entry and stay clear Grounded, so the hero is never grounded while touching the
            // trigger.
            col.transform.position = exitPoint.position;
        }
    }

    //--------------------------------------------------------------------------
    
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
            Hero.Grounded = false;
    }

    //--------------------------------------------------------------------------
    
    void OnTriggerExit2D(Collider2D col)
    {
        StartCoroutine(EndScale());
    }

    //--------------------------------------------------------------------------
    
    IEnumerator EndScale()
    {
        yield return new WaitForSeconds(0.2f);

        while (true)
        {
            // Loops while the exit is wider than the entrance's starting scale, and both ends
            // shrink toward that value. Each end is snapped to it once the next step would go
            // below it.
            if (exitPoint.localScale.x > startScale.x){
                if (transform.localScale.x - k * Time.deltaTime > startScale.x)
                    transform.localScale -= new Vector3(k * Time.deltaTime, k * Time.deltaTime, 0);
                else
                    transform.localScale = startScale;
                if (exitPoint.localScale.x - k * Time.deltaTime > startScale.x)
                    exitPoint.localScale -= new Vector3(k * Time.deltaTime, k * Time.deltaTime, 0);
                else
                    exitPoint.localScale = startScale;
                yield return null;
            }
            else
                break;
        }
    }
}
