/*
 * Counts how many colliders tagged Enemy enter this object's trigger, resets the shared count in
 * Start and logs it every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelFailedScript : MonoBehaviour
{
    public static int countConvoy;
    void Start()
    {
        countConvoy = 0;
    }
    void Update()
    {
        Debug.Log(countConvoy);
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag =="Enemy")
        {
            countConvoy++;
        }
        
    }
   
}
