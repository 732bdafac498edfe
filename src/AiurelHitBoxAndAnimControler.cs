/*
 * Forwards each 2D trigger entry on this object to the FeatherFall reference. It also plays an
 * animator state one second after sad or isDown is called.
 */
using UnityEngine;

public class AiurelHitBoxAndAnimControler : MonoBehaviour {

    public FeatherFall mainReference;

    public Animator animator;
    // Use this for initialization
    void Start () {
		
	}



    private void OnTriggerEnter2D(Collider2D other)
    {
        mainReference.hitSomething(other.gameObject);
    }

    public void sad()
    {
        // Invoke finds the method by its string name, so renaming play_idle or putUp makes this
        // call do nothing.
        Invoke("play_idle", 1f);
    }

    public void play_idle()
    {
        animator.Play("idle_aiurel", 0);
    }

    public void isDown()
    {
        Invoke("putUp", 1f);
    }

    private void putUp()
    {
        animator.Play("up_aiurel", 0);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
