using UnityEngine;

public class BananaCollision : MonoBehaviour
{

    public bananaSwimm reference;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Every 2D trigger is forwarded; hitSomething filters obstacles by name.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        reference.hitSomething(other.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
