using UnityEngine;

public class ParrotBehavior : MonoBehaviour
{
    public Animator parrot;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Returns the parrot to its idle state; meant to be called from an animation event at the end
    /// of another clip.
    /// </summary>
    public void backToIdle()
    {
        parrot.Play("idle_papagal");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
