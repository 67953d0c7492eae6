/*
 * Moves this object up and down at y units per second, reversing within 2 units of wallup or
 * walldown and turning its first child to match.
 */
using UnityEngine;

public class Electro : MonoBehaviour
{
    public Transform wallup;
    public Transform walldown;
    Transform plume;
    public float y;
    void Start()
    {
        plume = gameObject.transform.GetChild(0);
        // A zero y becomes 6, so the object starts moving upward rather than standing still.
        if (y == 0)
            y = 6f;
        if (y > 0)
            plume.rotation = Quaternion.Euler(0, 0, 180);
        else
            plume.rotation = Quaternion.Euler(0, 0, 0);

    }


    void Update()
    {
        // The y sign check flips only once per wall, so it can't jitter while inside the margin.
        if (gameObject.transform.position.y >= wallup.position.y - 2f && y > 0)
        {
            y = -y;
            plume.rotation = Quaternion.Euler(0, 0, 0);
        }
        if (gameObject.transform.position.y <= walldown.position.y + 2f && y < 0)
        {
            y = -y;
            plume.rotation = Quaternion.Euler(0, 0, 180);
        }
        gameObject.transform.position += new Vector3(0, y, 0) * Time.deltaTime; 
    }
}
