using UnityEngine;

/// <summary>
/// Trigger on the collector; forwards every entering object to the main script, which filters by
/// name.
/// </summary>
public class CollisionCheck : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        GameObject.Find("SCRIPT").GetComponent<MainGarbagLifter>().hitSomething(other.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
