/*
 * Applies damage to a convoy vehicle. Hits counted in OnCollisionEnter are read in Update. Bullets
 * hide cube pieces at set counts until the eighth destroys the vehicle. Rockets remove pieces in
 * two stages. Each destruction path adds to LevelClearedScript.Level4info and the static
 * VechileDestroy. On the rocket path, VechileDestroy rises only after a half-second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyConvoy : MonoBehaviour {

    public GameObject cube1;
    public GameObject cube2;
    public GameObject cube3;
    public GameObject cube4;
    public GameObject cube5;

    public GameObject Effect;
    public float LifeTimeEffect;

    int BulletCount;
    int RocketHit;
    /// <summary>
    /// Set when the second rocket hit is handled, so the level counter and the coroutine start only
    /// once.
    /// </summary>
    bool WaitingToDestroy;
    public static int VechileDestroy;
    void Start()
    {
        RocketHit = 0;
        // Each vehicle's Start sets the shared static back to zero.
        VechileDestroy = 0;
    }


    void Update()
    {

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
            LevelClearedScript.Level4info += 1;
            VechileDestroy += 1;
            Destroy(gameObject);
        }

        // The first rocket strips the three outer cubes, and the second, handled below, removes
        // the remaining two.
        if (RocketHit == 1)
        {
            cube5.SetActive(false);
            cube4.SetActive(false);
            cube3.SetActive(false);
        }
        // A third rocket arriving during the wait only raises RocketHit, because the flag keeps
        // this block from running again.
        if (RocketHit >= 2 && !WaitingToDestroy)
        {
            WaitingToDestroy = true;
            cube2.SetActive(false);
            cube1.SetActive(false);
            LevelClearedScript.Level4info += 1;
            StartCoroutine(WaitToDestory());
        }


    }


    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "HeliBullet")
        {
            BulletCount += 1;
        }
        if (collision.gameObject.tag == "Rocket")
        {
            RocketHit += 1;

        }

    }

    IEnumerator WaitToDestory()
    {
        yield return new WaitForSeconds(0.5f);
        // This counter rises after the delay, while Level4info was already raised when the wait
        // began.
        VechileDestroy += 1;
        Destroy(gameObject);
    }
}
