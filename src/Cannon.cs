/*
 * Moves two rockets in a loop along x at 20 units per second, rightward when rocket1 is rotated to
 * 270 and leftward otherwise. rocket2 starts once rocket1 has gone x units past their shared
 * start. Each rocket snaps back to the start when it passes the bound for its direction.
 */
using UnityEngine;

public class Cannon : MonoBehaviour
{
    public Transform rocket1;
    public Transform rocket2;
    Vector3 rocketstartpos;
    bool rock2;
    float x, y;
    void Start()
    {
        rock2 = false;
        rocketstartpos = rocket1.position;
        // For a start x of -10 moving rightward, x = (10 + 20) / 2 = 15, so rocket2 launches once
        // rocket1 reaches 5.
        x = (Mathf.Abs(rocketstartpos.x) + 20) / 2;

        if (rocket1.transform.rotation.eulerAngles.z == 270)
            x = (Mathf.Abs(rocketstartpos.x) + 20) / 2;
        else
            x = (Mathf.Abs(rocketstartpos.x) + 47) / 2;
    }

    void Update()
    {
        if (rocket1.transform.rotation.eulerAngles.z == 270)
        {
            rocket1.transform.position += new Vector3(20 * Time.deltaTime, 0, 0);
            if (rocket1.position.x >= rocketstartpos.x + x)
                rock2 = true;
            if (rock2)
                rocket2.transform.position += new Vector3(20 * Time.deltaTime, 0, 0);

            if (rocket1.position.x >= 20)
                rocket1.position = rocketstartpos;
            if (rocket2.position.x >= 20)
                rocket2.position = rocketstartpos;
        }
        else
        {
            rocket1.transform.position -= new Vector3(20 * Time.deltaTime, 0, 0);
            if (rocket1.position.x <= rocketstartpos.x - x)
                rock2 = true;
            if (rock2)
                rocket2.transform.position -= new Vector3(20 * Time.deltaTime, 0, 0);
            if (rocket1.position.x <= -47)
                rocket1.position = rocketstartpos;
            if (rocket2.position.x <= -47)
                rocket2.position = rocketstartpos;
        }
    }
}
