/*
 * Tracks bullet and rocket hits on a boat, hiding its cube pieces as damage grows and then
 * removing the boat. OnCollisionEnter only counts hits, and Update reads those counts each frame.
 * Update hides one cube at each bullet threshold and destroys the boat at eight bullets. A single
 * rocket hides all cubes and deactivates the boat after half a second. Both paths raise the static
 * BoatDestoryedCount shared by all boats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoatRocketHit : MonoBehaviour
{
    public GameObject cube1;
    public GameObject cube2;
    public GameObject cube3;
    public GameObject cube4;
    public GameObject cube5;

    public GameObject Effect;
    public float LifeTimeEffect;

    int BulletCount;
    bool RocketHit;

    public static int BoatDestoryedCount;
    void Start()
    {
        RocketHit = false;
        // Every boat's Start sets this shared static back to zero.
        BoatDestoryedCount = 0;
    }


    void Update()
    {

        // Thresholds: 2 bullets hide cube5, 3 hide cube4, 5 hide cube3, 6 hide cube2, and 8 or
        // more hide cube1 and destroy the boat.
        if (BulletCount == 2)
        {
            cube5.SetActive(false);

        }

        else if (BulletCount == 3)
        {
            cube4.SetActive(false);
        }

        else if (BulletCount == 5)
        {
            cube3.SetActive(false);
        }

        else if (BulletCount == 6)
        {
            cube2.SetActive(false);

        }
        else if (BulletCount >= 8)
        {
            cube1.SetActive(false);
            if (Effect)
            {
                var obj = Instantiate(Effect, transform.position, transform.rotation);
                Destroy(obj, LifeTimeEffect);
            }
            BoatDestoryedCount += 1;
            Destroy(gameObject);
        }

        // RocketHit is never cleared, so this branch repeats each frame until the object is
        // deactivated.
        if (RocketHit)
        {
            cube5.SetActive(false);
            cube4.SetActive(false);
            cube3.SetActive(false);
            cube2.SetActive(false);
            cube1.SetActive(false);
            StartCoroutine(WaitToDestory());
        }


    }


    void OnCollisionEnter(Collision collision)
    {
        // Tags are compared as exact strings, so only objects tagged exactly "HeliBullet" or
        // "Rocket" count.
        if (collision.gameObject.tag == "HeliBullet")
        {
            BulletCount += 1;
        }
        if (collision.gameObject.tag == "Rocket")
        {
            RocketHit = true;

        }

    }

    IEnumerator WaitToDestory()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
        BoatDestoryedCount += 1;
    }
}
