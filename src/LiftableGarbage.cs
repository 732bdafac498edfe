/*
 * Makes a garbage piece clickable: each mouse down spawns a balloon at the cursor, hinges it to
 * the piece and registers it with MainGarbagLifter.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class LiftableGarbage : MonoBehaviour
{
    public GameObject BaloonPrefab;

    private bool canClick = true;
    private Rigidbody2D body;

    MainGarbagLifter mainScript;


    // Start is called before the first frame update
    void Start()
    {
        this.mainScript = GameObject.Find("SCRIPT").GetComponent<MainGarbagLifter>();
        // The frame comes from the randomizer held by MainGarbagLifter, so all pieces draw from
        // one sequence.
        this.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)this.mainScript.garbFrRand.getRandom();
        this.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += doMouseEvent;
        this.body = this.gameObject.GetComponent<Rigidbody2D>();
    }

    void doMouseEvent(GameObject target, MouseEventType type)
    {
        // No new balloons are spawned once 20 are counted across all pieces.
        if(type == MouseEventType.DOWN && canClick && mainScript.countTheBaloons < 20)
        {          
            mainScript.sManager.Play(GameObject.Find("SCRIPT").GetComponent<MainGarbagLifter>().baloonFXClip);
            Vector3 pos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
            pos.z = 0;
            GameObject newBaloon = Instantiate(this.BaloonPrefab);
            newBaloon.transform.position = pos;
            newBaloon.GetComponent<HingeJoint2D>().connectedBody = this.body;
            // The anchor is the click point in the piece's local space, so the balloon pulls from
            // where it was clicked.
            newBaloon.GetComponent<HingeJoint2D>().connectedAnchor = this.transform.InverseTransformPoint(pos);
            mainScript.countTheBaloons++;
            mainScript.curBaloons.Add(newBaloon);
        }
    }
}
