/*
 * Runs a side-scrolling cart ride. After a countdown tween fires, the cart's Rigidbody2D is
 * released at a fixed forward speed, the player jumps while a wheel touches a rail, and each
 * balloon the cart touches is popped and raises a progress bar. The shared dead flag gates Update
 * and LateUpdate. It starts true, only doneCountDown clears it, and it is set again when the cart
 * falls too low, reaches the finish x, or the reload button resets the ride. A fall calls die(0)
 * and a finish calls die(1).
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;

public class AiurelCart : EduUtils.Interface.MainGameScript
{
    public GameObject cart;
    public float jumpForce;
    public float speed = 4f;
    public GameObject railHolder;
    private Animator aiurelAnimator;
    public GameObject baloonHolder;
    public GameObject aiurelRef;
    private TweenCallbackHelper animEvents;
    private Collider2D[] rails;
    public Collider2D[] wheels;
    public ColliderEventSystem[] baloons;
    private Rigidbody2D body;
    [ReadOnly]
    public float cameraOffset; 
    [ReadOnly]
    public bool dead;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip jumpFXClip;
    private SoundClip bgClip;
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip jumpFX;
    public GameObject reloadGame;
    private Vector3 cartInitPos;
    public TweenCallbackHelper countdownEvent;
    private TweenCallbackHelper countD;
    private bool canClickOnReload;
    public Transform bar;
    private float progressBarIncreaseValue;
    private float progressBarInitialY;
    public GameObject baloonPopEffectPrefab;

	void Awake ()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        jumpFXClip = sManager.addSound(jumpFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        cartInitPos = cart.transform.position;
        reloadGame.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(gameReloader);
        aiurelAnimator = aiurelRef.GetComponent<Animator>();
        animEvents = aiurelRef.GetComponent<TweenCallbackHelper>();
        animEvents.TweenEventString += new TweenCallbackHelper.TweenCallbackDelegate<string>(animEvent);
        rails = railHolder.GetComponentsInChildren<Collider2D>();
        cameraOffset = Camera.main.transform.position.x - cart.transform.position.x;
        body = cart.GetComponent<Rigidbody2D>();
        countdownEvent.TweenEventString += new TweenCallbackHelper.TweenCallbackDelegate<string>(doneCountDown);
        baloons = baloonHolder.GetComponentsInChildren<ColliderEventSystem>();
        progressBarInitialY = bar.position.y;
        // Each pop moves the bar up by an equal share of its starting offset below zero, so the
        // bar reaches y 0 after the last balloon. For example, a start of -5 with 10 balloons
        // gives +0.5 per pop.
        progressBarIncreaseValue = -1.0f * progressBarInitialY / baloons.Length;

        Debug.Log("Total number of baloons:" + baloons.Length);
        foreach (var baloon in baloons)
        {
            baloon.TriggerEntered += new ColliderEventSystem.ColliderDelegate(baloonHit);
        }
        // The cart stays idle until the countdown tween calls doneCountDown.
        dead = true;
    }

    void gameReloader(GameObject target, MouseEventType type)
    {
        // Reload is ignored until the first countdown has finished, because canClickOnReload is
        // only set in doneCountDown.
        if(type == MouseEventType.DOWN && canClickOnReload)
        {
            Debug.Log("reload");
            
            dead = true;
            body.isKinematic = true;
            // A kinematic body keeps moving at its velocity, so the cart is stopped here.
            body.velocity = Vector2.zero;
            body.transform.rotation = Quaternion.identity;
            cart.transform.position = cartInitPos;
            bar.position = new Vector3(bar.position.x, progressBarInitialY, 0.0f);
            Camera.main.transform.position = new Vector3(cart.transform.position.x + cameraOffset, Camera.main.transform.position.y, Camera.main.transform.position.z);
            if (countD != null)
            {
                // The previous countdown clone is removed before a new one is made, so an old
                // clone cannot release the cart a second time.
                Destroy(countD.gameObject);
            }
            countD = Instantiate(countdownEvent);
            countD.TweenEventString += new TweenCallbackHelper.TweenCallbackDelegate<string>(doneCountDown);
        }
    }

    void baloonHit(ColliderEventSystem trigger, Collider2D other)
    {
        // Unsubscribing and disabling the trigger before the object is destroyed keeps one balloon
        // from being counted twice.
        trigger.TriggerEntered -= new ColliderEventSystem.ColliderDelegate(baloonHit);
        trigger.enabled = false;
        Instantiate(baloonPopEffectPrefab, trigger.transform.position, new Quaternion());
        sManager.Play(goodFXClip);
        Destroy(trigger.gameObject);
        float newYpos = bar.position.y + progressBarIncreaseValue;
        // The clamp holds the bar at its full position of 0 even if rounding over many pops would
        // overshoot.
        if(newYpos > 0.0f)
        {
            newYpos = 0.0f;
        }
        bar.position = new Vector3(bar.position.x, newYpos, 0.0f);
    }

    void doneCountDown(string eventName)
    {
        canClickOnReload = true;
        dead = false;
        body.isKinematic = false;
        body.velocity = new Vector2(speed, 0.0f);
    }

    /// <summary>
    /// The "upDone" event chains the rising jump animation into the falling one, and any other
    /// event name returns to idle.
    /// </summary>
    void animEvent(string state)
    {
        if(state == "upDone")
        {
            aiurelAnimator.Play("jumping_down");
            return;
        }
        aiurelAnimator.Play("idle");
    }

    void Update ()
    {
        if (dead)
        {
            return;
        }
        // Any mouse button or Space asks for a jump. The sound plays even when addJumpForce
        // refuses because the cart is airborne.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.Space))
        {
            addJumpForce();
            sManager.Play(jumpFXClip);
        }
        Camera.main.transform.position = new Vector3(cart.transform.position.x + cameraOffset, Camera.main.transform.position.y, Camera.main.transform.position.z);
        // Falling below this height ends the ride with die(0), and reaching the x limit below ends
        // it with die(1).
        if(body.position.y < -7.14f)
        {
            dead = true;
            body.isKinematic = true;
            Debug.Log("Dead bad!");
            die(0);
        }
        if(body.position.x >= 373.24f)
        {
            dead = true;
            body.isKinematic = true;
            Debug.Log("Dead good!");
            die(1);
        }
    }

    void addJumpForce()
    {
        if (grounded())
        {
            body.AddForce(new Vector2(0, jumpForce));
            aiurelAnimator.Play("jumping_up");            
        }       
    }

    /// <summary>
    /// The cart counts as grounded when either of the first two wheel colliders touches any rail
    /// collider collected under railHolder in Awake.
    /// </summary>
    bool grounded()
    {
        foreach (Collider2D rail in rails)
        {
            if (wheels[0].IsTouching(rail) || wheels[1].IsTouching(rail))
            {
                return true;
            }
        }
        return false;
    }

    void LateUpdate ()
    {
        if (dead)
        {
            return;
        }
        // This runs after Update each frame and overwrites the horizontal velocity with speed, so
        // jumps and collisions change only vertical motion. Rotation is held within -45 to 45
        // degrees.
        body.velocity = new Vector2(speed, body.velocity.y);
        body.rotation = Mathf.Clamp(body.rotation, -45.0f, 45.0f);
    }
}
