/*
 * Removes its object 0.8 seconds after it appears; bullet spawns it at the point of impact.
 */
using UnityEngine;

public class bulletDeath : MonoBehaviour
{


    private void Start()
    {
        Destroy(gameObject, 0.8f);
    }


}
