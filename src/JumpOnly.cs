/*
 * Moves a Rigidbody2D sideways at a constant Speed, reverses it on hitting something ahead, and
 * jumps on a mouse click. Update records the click and FixedUpdate applies it.
 */
using UnityEngine;

public class JumpOnly : MonoBehaviour
{

    bool goJump;
    Rigidbody2D rb;
    float contactPointX;
    int Speed = 25;
    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        Speed = 25;
    }

    void FixedUpdate()
    {
        if (goJump)
        {
            goJump = false;
            // Equals 52 at a 0.02 s physics step.
            rb.velocity = new Vector2(0, 65 * 40 * Time.fixedDeltaTime);
        }
        rb.velocity = new Vector2(Speed, rb.velocity.y);
    }

    void OnCollisionEnter2D(Collision2D colcube)
    {
        foreach (ContactPoint2D point in colcube.contacts)
        {
            contactPointX = point.point.x;
        }
        // Reverses only if the last contact is over 0.2 units ahead in the travel direction, so
        // ground beneath doesn't flip it.
        if (Speed > 0)
        {
            contactPointX -= 0.2f;
            if (gameObject.transform.position.x < contactPointX)
            {
                Speed = Speed * -1;
            }
        }
        else
        {
            contactPointX += 0.2f;
            if (gameObject.transform.position.x > contactPointX)
            {
                Speed = Speed * -1;
            }
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            goJump = true;
        }
    }
}
