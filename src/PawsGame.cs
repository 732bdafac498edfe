/*
 * Drives a stage-by-stage search in which tapping a good paw moves the camera to the next
 * background and tapping a bad paw costs a life. Start registers the sounds, wires the handlers
 * and hides every set except the first. goodClick shows the next stage and starts a camera tween.
 * doneStageChange runs when the tween ends: it either hides the previous stage and reopens clicks
 * or, on the last stage, plays the finish effects and ends with die(1).
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Common;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;

public class PawsGame : MainGameScript
{
    /// <summary>
    /// Supplies allBadPaws, and each of them gets badClick in Start.
    /// </summary>
    public BadPaws badPawholder;
    /// <summary>
    /// Each child of this object is a good paw wired to goodClick.
    /// </summary>
    public GameObject goodPawHolder;
    /// <summary>
    /// backgrounds and sets are both indexed by currentStage.
    /// </summary>
    public GameObject[] backgrounds;
    public GameObject[] sets;
    public EDUCam myCamera;
    [ReadOnly]
    public int currentStage;
    public LifeHUD lifeHUD;
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    public GameObject vortexEffect;

    #region SOUND VARIABLES
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    private SoundClip bgClip;
    #endregion

    // Start is called before the first frame update
    void Start()
    {

        #region SOUND INITIALISATION
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, LayerList.BACKGROUND);
        goodFXClip = sManager.addSound(goodFX, LayerList.SFX);
        badFXClip = sManager.addSound(badFX, LayerList.SFX);
        clickFXClip = sManager.addSound(clickFX, LayerList.SFX);

        sManager.getLayerByName(LayerList.BACKGROUND).Volume = .126f;
        sManager.Play(bgClip).loop = true;
        #endregion

        foreach (var badPaw in badPawholder.allBadPaws)
        {
            badPaw.gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(badClick);
        }
        // The loop starts at 1 so that only the first set stays visible.
        for (int i = 1; i < sets.Length; i++)
        {
            sets[i].SetActive(false);
        }
        foreach (Transform child in goodPawHolder.transform)
        {
            child.gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(goodClick);
        }
    }

    /// <summary>
    /// Passed to DOMove as the tween duration in seconds, so a larger value moves the camera more
    /// slowly.
    /// </summary>
    public float cameraMoveSpeed = 2f;
    /// <summary>
    /// Closed while the camera moves and reopened in doneStageChange.
    /// </summary>
    [ReadOnly]
    public bool canClick = true;

    void goodClick(GameObject targetObject, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            if(canClick)
            {
                // Turning off this paw's event component stops it from firing again.
                targetObject.GetComponent<MouseEventSystem>().enabled = false;

                currentStage++;

                Vector3 newPos = backgrounds[currentStage].transform.position;
                backgrounds[currentStage].SetActive(true);
                sets[currentStage].SetActive(true);
                // Keeps the camera's own depth so that only x and y move.
                newPos.z = myCamera.transform.position.z;
                myCamera.transform.DOMove(newPos, cameraMoveSpeed).SetEase(Ease.Linear).OnComplete(doneStageChange);
                canClick = false;
                sManager.Play(clickFXClip);
            }
        }
    }

    void doneStageChange()
    {
        // After the final stage canClick stays false, so goodClick cannot step past the end of the
        // arrays.
        if (currentStage >= backgrounds.Length - 1)
        {
            //end game
            Debug.Log("end game good!");
            sManager.Play(goodFXClip);
            var initialEff = Instantiate(vortexEffect);
            initialEff.transform.position = new Vector3(myCamera.gameObject.transform.position.x, myCamera.gameObject.transform.position.y, 0);
            // Two more vortices follow at 0.2 s and 0.4 s, offset diagonally, before die(1) at 2
            // s.
            Invoke("nextEff", 0.2f);
            Invoke("nextEff1", 0.4f);
            Invoke("theEnd", 2f);
        }
        else
        {
            // Hides the stage just left, now that the camera has arrived.
            backgrounds[currentStage - 1].SetActive(false);
            sets[currentStage - 1].SetActive(false);
            canClick = true;
        }
    }

    void nextEff()
    {
        Instantiate(vortexEffect).transform.position = new Vector3(myCamera.gameObject.transform.position.x + 5, myCamera.gameObject.transform.position.y - 3, 0);
    }
    void nextEff1()
    {
        Instantiate(vortexEffect).transform.position = new Vector3(myCamera.gameObject.transform.position.x - 5, myCamera.gameObject.transform.position.y + 3, 0);
    }

    void theEnd()
    {
        //end game
        die(1);
    }

    /// <summary>
    /// Not gated by canClick, so a bad paw costs a life even during a camera move.
    /// </summary>
    void badClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            if (lifeHUD.decreaseLifes() == 0)
            {
                Debug.Log("end game bad");
                die(0);
            }
            else
            {
                Debug.Log("bad hit");
                sManager.Play(badFXClip);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
