/*
 * Plays the "trambulina_up" or "trambulina_idle" animator state on layer 0 when nextStep or idle
 * is called.
 */
using UnityEngine;

public class Trambulin : MonoBehaviour {

    public Animator animator;
    void Start () {
		
	}

    public void nextStep()
    {
        animator.Play("trambulina_up", 0);
    }

    public void idle()
    {
        animator.Play("trambulina_idle", 0);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
