/*
 * Disables the referenced Animator when stopIt runs, freezing its animation.
 */
using UnityEngine;

public class slpashStop : MonoBehaviour
{
    public Animator animator;
    public void stopIt()
    {
        animator.enabled = false;
    }
}
