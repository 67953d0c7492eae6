/*
 * A pressure button that opens a three-part door and closes it again after a delay. Player contact
 * disarms the button (buttonActive false), unless the door is still partly shrunk. Update then
 * presses the button down and runs OpenDoor each frame until door1 has shrunk to its minimum. It
 * counts the timer down, then runs CloseDoor each frame until door3 is back in place, which
 * re-arms the button. The door collider shrinks and regrows along with the parts.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorButton : MonoBehaviour
{
    bool buttonActive;
    public Transform door;
    float timerTime;

    Transform but;
    Transform door1, door2, door3, wallpoint, colliderscale, greenLight;
    float dr1pos, dr2pos, dr3pos, startscale;
    Vector3 butstartpos;
    Vector2 coloffset, colsize;

    /// <summary>
    /// This is the delay in seconds before closing; a value of 0 becomes 3.5, and timerTime keeps
    /// it for each reset.
    /// </summary>
    public float timer;
    bool canclose;

    BoxCollider2D boxCol;

    void Start()
    {
        buttonActive = true;
        if (timer == 0f)
            timer = 3.5f;
        timerTime = timer;

        // The last child becomes the movable button top.
        foreach (Transform t in this.gameObject.transform)
        {
            but = t;
            butstartpos = t.localPosition;
        }

        // wall_point1 and door_all are direct children of door, while door1 to door3 and the light
        // are found one level deeper.
        foreach (Transform t in door)
        {
            if (t.name == "wall_point1")
                wallpoint = t;
            if (t.name == "door_all")
                colliderscale = t;

            foreach (Transform tt in t)
            {
                switch (tt.name)
                {
                    case "door1":
                        door1 = tt;
                        dr1pos = door1.position.y;
                        break;

                    case "door2":
                        door2 = tt;
                        dr2pos = door2.position.y;
                        break;

                    case "door3":
                        door3 = tt;
                        dr3pos = door3.position.y;
                        startscale = door3.localScale.y;
                        break;

                    case "wall_point_light3":
                        greenLight = tt;
                        break;
                }
            }
        }
        boxCol = colliderscale.GetComponent<BoxCollider2D>();
        coloffset = boxCol.offset;
        colsize = boxCol.size;
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && buttonActive)
        {
            if (SoundManager.Door)
                SoundManager.Door.Play();
            // While any part is shorter than its full height the door has not finished closing, so
            // the press is ignored and only the sound plays.
            if (door1.localScale.y < startscale || door2.localScale.y < startscale || door3.localScale.y < startscale)
                return;

            buttonActive = false;
        }
    }

    void OnTriggerEnter2D(Collider2D trigcube)
    {
        if (trigcube.gameObject.tag == "Player" && buttonActive)
        {
            if (SoundManager.Door)
                SoundManager.Door.Play();
            if (door1.localScale.y < startscale || door2.localScale.y < startscale || door3.localScale.y < startscale)
                return;

            buttonActive = false;
        }
    }

    void Timer()
    {
        if (timer > 0f)
            timer -= Time.deltaTime;
    }

    /// <summary>
    /// Each call first slides a part down 0.5 until it is below wallpoint, then shrinks it by 0.05
    /// per call down to 0.17.
    /// </summary>
    void open(Transform door)
    {
        if (door.position.y >= wallpoint.position.y)
            door.Translate(new Vector3(0f, -0.5f, 0f));
        else if (door.localScale.y > 0.17)
            door.localScale -= new Vector3(0f, 0.05f, 0f);
    }

    void OpenCollider()
    {
        // The collider shrinks every frame the door opens, with no floor, and grows back every
        // frame it closes, up to its start size.
        boxCol.offset -= new Vector2(0f, 0.1f);
        boxCol.size -= new Vector2(0f, 0.15f);
    }

    void CloseCollider()
    {
        boxCol.offset = new Vector2(boxCol.offset.x, System.Math.Min(boxCol.offset.y + 0.1f, coloffset.y));
        boxCol.size = new Vector2(boxCol.size.x, System.Math.Min(boxCol.size.y + 0.15f, colsize.y));
    }

    void OpenDoor()
    {
        greenLight.localPosition = new Vector3(0f, 0f, -1.5f);
        OpenCollider();
        open(door1);
        open(door2);
        open(door3);

        // Only door1 is checked; once it reaches 0.17 the door counts as open and the close timer
        // starts.
        if (door1.localScale.y <= 0.17)
            canclose = true;
    }

    /// <summary>
    /// Closing reverses opening part by part, with each part regrowing and then rising to its start
    /// y. door2 begins once door1 is near door3's start height, and door3 once door2 is, so the
    /// parts follow one another up.
    /// </summary>
    void CloseDoor()
    {
        greenLight.localPosition = new Vector3(0f, 0f, 1.5f);
        CloseCollider();
        if (door1.localScale.y < startscale)
            door1.localScale += new Vector3(0f, 0.05f, 0f);
        else if (door1.position.y < dr1pos)
            door1.Translate(new Vector3(0f, 0.5f, 0f));

        if (door1.position.y >= dr3pos - 0.3f)
        {
            if (door2.localScale.y < startscale)
                door2.localScale += new Vector3(0f, 0.05f, 0f);
            else if (door2.position.y < dr2pos)
                door2.Translate(new Vector3(0f, 0.5f, 0f));
        }

        if (door2.position.y >= dr3pos - 0.4f)
        {
            if (door3.localScale.y < startscale)
                door3.localScale += new Vector3(0f, 0.05f, 0f);
            else if (door3.position.y < dr3pos)
                door3.Translate(new Vector3(0f, System.Math.Min(0.5f, dr3pos - door3.position.y), 0f));
        }

        // Re-arming needs door3 back at its start y; its last step is cut short so it doesn't
        // overshoot.
        if (door3.position.y >= dr3pos)
        {
            timer = timerTime;
            buttonActive = true;
            canclose = false;
        }
    }

    void Update()
    {
        //  #button
        if (buttonActive == false)
        {
            // The pressed top sinks 0.05 per frame until it is 0.2 below its start. Once re-armed
            // it rises back, snapping to the exact start on the last step.
            if (but.localPosition.y >= butstartpos.y - 0.2f)
                but.Translate(new Vector3(0f, -0.05f, 0f));
        }
        else
        {
            if (but.localPosition.y < butstartpos.y)
            {
                if (but.localPosition.y + 0.05f >= butstartpos.y)
                    but.localPosition = new Vector3(but.localPosition.x, butstartpos.y, but.localPosition.z);
                else
                    but.Translate(new Vector3(0f, 0.05f, 0f));
            }
        }

        // #door
        if (buttonActive == false)
        {
            // While disarmed, the door opens until canclose is set, then waits out the timer, then
            // closes until CloseDoor re-arms the button.
            if (canclose == false)
                OpenDoor();
            else
            {
                if (timer > 0f)
                    Timer();
                else
                {
                    CloseDoor();
                }
            }
        }
    }
}
