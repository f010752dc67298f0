/*
 * Turns a gun toward its target and flips its own sprite and its first child's sprite vertically
 * when aiming to the left.
 */
using UnityEngine;

public class gunRotation : MonoBehaviour
{
    public void setRotation(Vector2 direction, Vector2 moveDirection)
    {
        // direction runs from the target to the gun, so adding 180 degrees points the gun at the
        // target. For a target straight to the right, direction is (-1,0): Atan2 gives 180, and
        // 180 + 180 lands on 0 degrees.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle+180, Vector3.forward);

        // Both branches on y set the same values, so flipY depends only on direction.x. It is true
        // when x >= 0, meaning the target is level with or left of the gun.
        if(direction.y >= 0)
        {


            if (direction.x >= 0)
            {
                transform.GetComponent<SpriteRenderer>().flipY = true;
                transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
            }
            else
            {
                transform.GetComponent<SpriteRenderer>().flipY = false;
                transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = false;
            }

        }
        else
        {

            if (direction.x >= 0)
            {
                transform.GetComponent<SpriteRenderer>().flipY = true;
                transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
            }
            else
            {
                transform.GetComponent<SpriteRenderer>().flipY = false;
                transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = false;
            }

        }
    }


}
