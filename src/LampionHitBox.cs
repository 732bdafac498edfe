using UnityEngine;

/// <summary>
/// Trigger on the lantern that forwards every 2D trigger contact to LampionGame.
/// </summary>
public class LampionHitBox : MonoBehaviour
{
    LampionGame mainReference;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object named "SCRIPT" holding LampionGame, or the first trigger throws.
        mainReference = GameObject.Find("SCRIPT").GetComponent<LampionGame>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        mainReference.hitSomething(other.gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
