/*
 * Moves this object each frame straight toward MovePoint1 at 15 units per second, stopping on
 * arrival.
 */
using UnityEngine;

public class BoatMovement : MonoBehaviour
{
    public GameObject MovePoint1;


    void Start()
    {

    }


    void Update()
    {

        transform.position = Vector3.MoveTowards(transform.position, MovePoint1.transform.position, Time.deltaTime * 15);
    }
}
