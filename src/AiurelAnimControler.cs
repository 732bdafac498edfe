using UnityEngine;

/// <summary>
/// Forwards every 2D trigger this character touches to the popcorn game, which decides good or bad
/// by the other object's name.
/// </summary>
public class AiurelAnimControler : MonoBehaviour
{
    public PopcornCatcher mainReference;
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        mainReference.hitSomething( other.gameObject);
    }
    public void goToIdle()
    {
        animator.Play("idle_aiurel", 0);
    }
    public void waitForIdle()
    {
        // Returns to the idle animation 1.5 seconds after being asked, by calling goToIdle by
        // name.
        Invoke("goToIdle", 1.5f);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
