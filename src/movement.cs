/*
 * Applies one impulse per call along the normalized direction, with strength speed divided by
 * speedModif. A zero direction adds no force.
 */
using UnityEngine;

public class movement : MonoBehaviour
{
    public Rigidbody2D RB;
    public float speed = 1;

    public void moveInDirection(Vector2 direction, float speedModif)
    {
        RB.AddForce(direction.normalized * speed/speedModif, ForceMode2D.Impulse);
    }


}
