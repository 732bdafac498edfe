/*
 * Passes trigger contacts to FlyUp.hitCloud, skipping objects named "left" or "right", which
 * hitCloud also ignores.
 */
using UnityEngine;

public class CloudHit : MonoBehaviour {

    public FlyUp mainReference;
    void Start () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "left" || other.gameObject.name == "right")
            return;
       mainReference.hitCloud(other.gameObject);
    }


    // Update is called once per frame
    void Update () {
		
	}
}
