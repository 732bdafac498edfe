using UnityEngine;

/// <summary>
/// Passes every trigger except the arrow buttons named "left" and "right" to CarGame as a crash.
/// </summary>
public class TaxiHitBox : MonoBehaviour
{
    public CarGame mainReference;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.name == "left" || other.gameObject.name == "right")
        {
            return;
        }
        mainReference.hitSomething(other.gameObject);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
