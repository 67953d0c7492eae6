/*
 * A conveyor platform whose texture scrolls every frame. A grounded player touching it is slowed
 * or sped up by 10 depending on the platform's rotation. Normal speed is restored when the player
 * leaves.
 */
using UnityEngine;

public class Elevator : MonoBehaviour
{

    float speed = 4.5f;
    float k, scaleX, tilingX;

    Renderer rend;
    Transform platform;
    MainCubeScript Hero;

    void Start()
    {
        Hero = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<MainCubeScript>();
        rend = GetComponent<Renderer>();

        k = 0;

        scaleX = this.gameObject.transform.localScale.x;
        // Tiling repeats once per 5/3 units of width, so a scale of 5 tiles 3 times.
        tilingX = scaleX / (5f / 3f);
        rend.material.mainTextureScale = new Vector2(tilingX, rend.material.mainTextureScale.y);

        platform = this.gameObject.transform.GetChild(0).transform;
        platform.localScale = new Vector3(0.21f, platform.localScale.y, platform.localScale.z);
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if (!Hero.Grounded) return;
        if (col.gameObject.tag == "Player")
        {
            var z = this.gameObject.transform.rotation.eulerAngles.z;
            // The sign of Speed keeps the player's direction; at z 0 the magnitude drops by 10,
            // and at z 180 it rises by 10.
            if (z == 0)
                Hero.Speed = Hero.Speed > 0 ? Hero.StartSpeed - 10f : -Hero.StartSpeed + 10;
            if (z == 180)
                Hero.Speed = Hero.Speed > 0 ? Hero.StartSpeed + 10f : -Hero.StartSpeed - 10;
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
            Hero.Speed = Hero.Speed > 0 ? Hero.StartSpeed : -Hero.StartSpeed;
    }

    void Update()
    {
        // k climbs at speed per second, is clamped to 1, then wraps to 0 on the next frame.
        if (k < 1)
        {
            if (k + speed * Time.deltaTime > 1f)
                k = 1;
            else
                k += speed * Time.deltaTime;
        }
        else
            k = 0;
        rend.material.mainTextureOffset = new Vector2(k, 0);
    }
}
