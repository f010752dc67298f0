/*
 * Sets the animator's walking flag from a direction: false only when the vector is exactly zero,
 * true otherwise.
 */
using UnityEngine;

public class animationSet : MonoBehaviour
{
    public Animator anim;

    public void setAnim(Vector2 direction)
    {
        if (direction.magnitude == 0)
        {
            anim.SetBool("walking", false);
        }
        else
        {
            anim.SetBool("walking", true);
        }
    }
}
