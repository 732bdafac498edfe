/*
 * Runs an oven-timing mini game in which each of up to four slots has a clock, a pie and a
 * clickable oven door. Start sets up the sounds and the slots for the selected difficulty, then
 * doGame starts looping hand tweens on each active clock. Each finished hour step calls a
 * restartRoationHr method, which opens a 1.6 s window in isFix while both hands pause.
 * openDoorAndCheck reads that window when a door is clicked: in the window the pie is counted as
 * good, outside it a life is lost. goodEnd or die(0) ends the round.
 */
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Interface;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Events;

using EduUtils.Visual;

public class PieClock : MainGameScript {
    

    /// <summary>
    /// Parallel arrays indexed by slot 0 to 3, so clocks[i], pies[i], hours[i], minutes[i],
    /// ovenDoors[i] and oven[i] must all refer to the same slot in the inspector.
    /// </summary>
    public GameObject[] clocks = new GameObject[4];
    public GameObject[] pies = new GameObject[4];
    public GameObject[] hours = new GameObject[4];
    public GameObject[] minutes = new GameObject[4];
    public Animator[] ovenDoors = new Animator[4];
    public GameObject[] oven = new GameObject[4];

    public GameObject burnEffect;
    public GameObject goodEffect;

    /// <summary>
    /// Source of the random face index written to each clock's ObjectSequence in Start.
    /// </summary>
    private Randomizer clockFrRand = new Randomizer(0, 3, false);
    private int clockFr;

    /// <summary>
    /// Counts the completed hour steps per slot; while it is still 0, a wrong click shows pie child
    /// 0 instead of the burnt child 2.
    /// </summary>
    public int[] rotateCounter = new int[4];

    /// <summary>
    /// Master switch for door clicks: openDoorAndCheck ignores every click while it is false, and
    /// both endings set it to false.
    /// </summary>
    public bool canClick;

    /// <summary>
    /// Per-slot gate set by click0 to click3 once a clock has appeared, and cleared by the first
    /// accepted click on that door.
    /// </summary>
    public bool[] canClickOnOven = new bool[4];

    /// <summary>
    /// True only during the 1.6 s pause after each hour step; a click while it is true counts as a
    /// good pie.
    /// </summary>
    public bool[] isFix = new bool[4];

    /// <summary>
    /// Good pies so far; it is compared with 10 on difficulty 0 and with 15 on difficulty 1.
    /// </summary>
    private int goodPiesCount;

    public LifeHUD lifeHUD;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;


    // Start is called before the first frame update
    void Start() {
      // The SoundManager is reset before getInstance and addSound, so the clips are registered on
      // a fresh instance.
      SoundManager.reset();
      sManager = SoundManager.getInstance();
      bgClip = sManager.addSound(bg,"BACKGROUND");
      goodFXClip = sManager.addSound(goodFX, "SFX");
      badFXClip= sManager.addSound(badFX, "SFX");

      sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
      sManager.Play(bgClip).loop = true;
        // Difficulty 0 turns off slots 0 and 3 and plays only with 1 and 2; any other value sets
        // up all four slots.
        if (DificultyLevel.SelectedDifficulty == 0) {
            for (int i = 0; i < 4; i++) {
                if (i == 0 || i == 3) {
                    clocks[i].SetActive(false);
                    oven[i].SetActive(false);
                    ovenDoors[i].gameObject.SetActive(false);
                    pies[i].SetActive(false);
                }
                else {
                    // Picks which child of the clock's ObjectSequence is shown.
                    clockFr = clockFrRand.getRandom(false);

                    // The door gets its own MouseEventSystem, and openDoorAndCheck tells the doors
                    // apart by the clicked object's name.
                    ovenDoors[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent +=openDoorAndCheck;
                    ovenDoors[i].Play("idle_usa_cuptor");
                    clocks[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)clockFr;
                    // Shrinks the clock to zero almost at once, so it stays hidden until doGame
                    // scales it back in.
                    clocks[i].transform.DOScale(new Vector3(0, 0, 0), 0.01f);
                }
            }

        }
        else {
            for (int i = 0; i < 4; i++) {

                ovenDoors[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += openDoorAndCheck;
                ovenDoors[i].Play("idle_usa_cuptor");

                clockFr = clockFrRand.getRandom(false);
                clocks[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)clockFr;
                clocks[i].transform.DOScale(new Vector3(0, 0, 0), 0.01f);
            }
        }
        // doGame must run after the loop above, because it scales in the clocks that the loop
        // shrank.
        doGame();
    }

    /// <summary>
    /// Staggers the slots about 1.2 s apart. Each clock scales in over 0.5 s, its door is unlocked
    /// by a named Invoke, and its minute and hour hands start their first 4 s turn. Each OnComplete
    /// then hands over to the matching restart method, which keeps that hand looping. Difficulty 0
    /// runs only slots 1 and 2, with the same timings as the other branch.
    /// </summary>
    private void doGame() {
        if (DificultyLevel.SelectedDifficulty == 0) {


            // Clock 1 grows from 1.0 s to 1.5 s; the Invoke below unlocks its door at 1.7 s, once
            // the clock is shown.
            clocks[1].transform.DOScale(new Vector3(1, 1, 0), 0.5f).SetEase(Ease.Linear).SetDelay(1);
            // Invoke finds the method by its string name, so renaming click1 silently stops the
            // door from unlocking.
            Invoke("click1",1.7f);
            // One full minute turn over 4 s. The hour hand below starts at the same 1.2 s delay
            // with the same 4 s length, so both finish together at 5.2 s.
            minutes[1].transform.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(1.2f).OnComplete(
              delegate {
                  restartRoationMin1(minutes[1]);
              }
            );

            // The first hour step is an absolute -30° turn; later steps in restartRoationHr1 add
            // -30° relative to the current angle.
            hours[1].transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(1.2f).OnComplete(
            delegate {
                restartRoationHr1(hours[1]);
            }
          );

            clocks[2].transform.DOScale(new Vector3(1, 1, 0), 0.5f).SetEase(Ease.Linear).SetDelay(2);
            Invoke("click2",2.9f);
            minutes[2].transform.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(2.4f).OnComplete(
              delegate {
                  restartRoationMin2(minutes[2]);
              }
            );

            hours[2].transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(2.4f).OnComplete(
            delegate {
                restartRoationHr2(hours[2]);
            }
          );

        }
        else {
            // On the four-slot path, slot 0 has no delay: it scales in over 0 to 0.5 s and its
            // door unlocks at 0.5 s.
            clocks[0].transform.DOScale(new Vector3(1, 1, 0), 0.5f).SetEase(Ease.Linear).SetDelay(0);
            Invoke("click0",0.5f);

            minutes[0].transform.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(0).OnComplete(
              delegate {
                  restartRoationMin0(minutes[0]);
              }
            );

            hours[0].transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(0).OnComplete(
            delegate {
                restartRoationHr0(hours[0]);
            }
          );

            clocks[1].transform.DOScale(new Vector3(1, 1, 0), 0.5f).SetEase(Ease.Linear).SetDelay(1);
            Invoke("click1",1.7f);
            minutes[1].transform.DORotate(new Vector3(0, 0, -360), 4f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(1.2f).OnComplete(
              delegate {
                  restartRoationMin1(minutes[1]);
              }
            );

            hours[1].transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(1.2f).OnComplete(
            delegate {
                restartRoationHr1(hours[1]);
            }
          );


            clocks[2].transform.DOScale(new Vector3(1, 1, 0), 0.5f).SetEase(Ease.Linear).SetDelay(2);
            Invoke("click2",2.9f);
            minutes[2].transform.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(2.4f).OnComplete(
              delegate {
                  restartRoationMin2(minutes[2]);
              }
            );

            hours[2].transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(2.4f).OnComplete(
            delegate {
                restartRoationHr2(hours[2]);
            }
          );


            // Slot 3 follows the same 1.2 s stagger: hands start at 3.6 s and the door unlocks at
            // 4.1 s.
            clocks[3].transform.DOScale(new Vector3(1, 1, 0), 0.5f).SetEase(Ease.Linear).SetDelay(3);
            Invoke("click3",4.1f);
            minutes[3].transform.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(3.6f).OnComplete(
              delegate {
                  restartRoationMin3(minutes[3]);
              }
            );

            hours[3].transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(3.6f).OnComplete(
            delegate {
                restartRoationHr3(hours[3]);
            }
          );
        }
    }

    /// <summary>
    /// click0 to click3 are called by name through Invoke in doGame; each one unlocks one door.
    /// </summary>
    private void click0() {
        canClickOnOven[0] = true;
    }
    private void click1() {
        canClickOnOven[1] = true;
    }
    private void click2() {
        canClickOnOven[2] = true;
    }
    private void click3() {
        canClickOnOven[3] = true;
    }

    /// <summary>
    /// Restarts the minute loop after each full turn. The 1.6 s SetDelay makes the hand stand still
    /// for as long as the isFix window set by restartRoationHr0.
    /// </summary>
    private void restartRoationMin0(GameObject curMin) {
        curMin.transform.rotation = new Quaternion(0,0,0,0);
        curMin.transform.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(1.6f).OnComplete(
              delegate {
                  restartRoationMin0(curMin);
              }
            );
    }

    /// <summary>
    /// Runs when an hour step ends. It opens the good-click window at once, closes it 1.6 s later
    /// through notFix0, and starts the next step after the same 1.6 s. For slot 1 the first step
    /// ends at 5.2 s, the window lasts from 5.2 to 6.8 s, and the next step ends at 10.8 s.
    /// </summary>
    private void restartRoationHr0(GameObject curHr) {
        isFix[0] = true;
        // This 1.6 s must match the SetDelay below and the minute restart delay, or the window
        // drifts away from the visible pause.
        Invoke("notFix0", 1.6f);
        rotateCounter[0]++;
        // LocalAxisAdd turns the hand another -30° from wherever it stands.
        curHr.transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetDelay(1.6f).OnComplete(
            delegate {
                restartRoationHr0(curHr);
            }
          );
    }

    /// <summary>
    /// Same minute loop as slot 0, for slot 1.
    /// </summary>
    private void restartRoationMin1(GameObject curMin) {
        curMin.transform.rotation = new Quaternion(0,0,0,0);
        curMin.transform.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(1.6f).OnComplete(
              delegate {
                  restartRoationMin1(curMin);
              }
            );
    }

    /// <summary>
    /// Same hour loop and window as slot 0, for slot 1.
    /// </summary>
    private void restartRoationHr1(GameObject curHr) {
        isFix[1] = true;
        Invoke("notFix1", 1.6f);
        rotateCounter[1]++;
        curHr.transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetDelay(1.6f).OnComplete(
            delegate {
                restartRoationHr1(curHr);
            }
          );
    }

    /// <summary>
    /// Same minute loop, for slot 2.
    /// </summary>
    private void restartRoationMin2(GameObject curMin) {
        curMin.transform.rotation = new Quaternion(0,0,0,0);
        curMin.transform.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(1.6f).OnComplete(
              delegate {
                  restartRoationMin2(curMin);
              }
            );
    }

    /// <summary>
    /// Same hour loop and window, for slot 2.
    /// </summary>
    private void restartRoationHr2(GameObject curHr) {
        isFix[2] = true;
        Invoke("notFix2", 1.6f);
        rotateCounter[2]++;
        curHr.transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetDelay(1.6f).OnComplete(
            delegate {
                restartRoationHr2(curHr);
            }
          );
    }

    /// <summary>
    /// Same minute loop, for slot 3.
    /// </summary>
    private void restartRoationMin3(GameObject curMin) {
        curMin.transform.rotation = new Quaternion(0,0,0,0);
        curMin.transform.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetDelay(1.6f).OnComplete(
              delegate {
                  restartRoationMin3(curMin);
              }
            );
    }

    /// <summary>
    /// Same hour loop and window, for slot 3.
    /// </summary>
    private void restartRoationHr3(GameObject curHr) {
        isFix[3] = true;
        Invoke("notFix3", 1.6f);
        rotateCounter[3]++;
        curHr.transform.DORotate(new Vector3(0, 0, -30), 4f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetDelay(1.6f).OnComplete(
            delegate {
                restartRoationHr3(curHr);
            }
          );
    }

    /// <summary>
    /// notFix0 to notFix3 close the window, called by name 1.6 s after it opens.
    /// </summary>
    private void notFix0() {
        isFix[0] = false;
    }
    private void notFix1() {
        isFix[1] = false;
    }
    private void notFix2() {
        isFix[2] = false;
    }
    private void notFix3() {
        isFix[3] = false;
    }

    /// <summary>
    /// Handles every door's mouse events. Only a Click counts, and only while canClick is true. The
    /// door is picked by the first digit 0 to 3 found in its name, together with that door's
    /// canClickOnOven flag; the branches are checked in order, so a name with several digits goes
    /// to the lowest one. Each branch plays the door animation, locks that door, scores the click
    /// against isFix and schedules the pie to hide.
    /// </summary>
    private void openDoorAndCheck(GameObject target, MouseEventType type) {
        if (type == MouseEventType.Click && canClick) {
            int i = 0;

            // The four branches are the same except for the index and the Invoke name.
            if (target.name.Contains("0") && canClickOnOven[0]) {
                target.gameObject.GetComponent<Animator>().Play("down_usa_cuptor");
                i = 0;
                // The door is locked before scoring, so a second click on it is ignored.
                canClickOnOven[i] = false;

                // A good click shows the effect 0.5 above the pie, sets pie child 1 and may end
                // the round.
                if (isFix[i]) {
                    Debug.Log("ok");
                    sManager.Play(goodFXClip);
                    Instantiate(goodEffect).transform.position = new Vector3(pies[i].transform.position.x, pies[i].transform.position.y + 0.5f, 0);
                    pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 1;
                    goodPiesCount++;
                    // The check runs right after the increment, so the end comes on the exact 15th
                    // or 10th good pie.
                    if(DificultyLevel.SelectedDifficulty == 1 && goodPiesCount == 15) {
                        Debug.Log("END GAME GOOD");
                        goodEnd();
                    }
                    else if(DificultyLevel.SelectedDifficulty == 0 && goodPiesCount == 10) {
                        Debug.Log("END GAME GOOD");
                        goodEnd();
                    }

                }
                else {
                    Debug.Log("not ok");
                    // A wrong click after at least one hour step shows the burn effect and child
                    // 2. Before any step it shows child 0.
                    if (rotateCounter[i] > 0) {
                        Instantiate(burnEffect).transform.position = new Vector3(pies[i].transform.position.x, pies[i].transform.position.y + 0.5f, 0);
                        pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 2;

                    }
                    else {
                        pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 0;

                    }
                    // When decreaseLifes returns 0, clicks are switched off and die(0) ends the
                    // round; otherwise only the bad sound plays.
                    if(lifeHUD.decreaseLifes() == 0) {
                        Debug.Log("end game bad");
                        canClick = false;
                        die(0);
                    }
                    else {
                        Debug.Log("bad hit");
                        
                        
                        sManager.Play(badFXClip);
                    }
                  }

                // The pie is hidden 0.9 s after the click, whatever the result.
                Invoke("makePieDisapear0", 0.9f);
            }
            else if (target.name.Contains("1") && canClickOnOven[1]) {
                target.gameObject.GetComponent<Animator>().Play("down_usa_cuptor");
                i = 1;
                canClickOnOven[i] = false;
                if (isFix[i]) {
                    sManager.Play(goodFXClip);
                    Debug.Log("ok");
                    Instantiate(goodEffect).transform.position = new Vector3(pies[i].transform.position.x, pies[i].transform.position.y + 0.5f, 0);
                    pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 1;
                    goodPiesCount++;
                    if (DificultyLevel.SelectedDifficulty == 1 && goodPiesCount == 15) {
                        Debug.Log("END GAME GOOD");
                        goodEnd();
                    }
                    else if (DificultyLevel.SelectedDifficulty == 0 && goodPiesCount == 10) {
                        Debug.Log("END GAME GOOD");
                        goodEnd();
                    }

                }
                else {
                    Debug.Log("not ok");
                   
                    if (rotateCounter[i] > 0) {
                        Instantiate(burnEffect).transform.position = new Vector3(pies[i].transform.position.x, pies[i].transform.position.y + 0.5f, 0);
                        pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 2;

                    }
                    else {
                        pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 0;

                    }

                    if(lifeHUD.decreaseLifes() == 0) {
                        Debug.Log("end game bad");
                        canClick = false;
                        die(0);
                    }
                    else {
                        Debug.Log("bad hit");
                        
                        
                        sManager.Play(badFXClip);
                    }
                }

                Invoke("makePieDisapear1", 0.9f);
            }
            else if (target.name.Contains("2") && canClickOnOven[2]) {
                target.gameObject.GetComponent<Animator>().Play("down_usa_cuptor");
                i = 2;
                canClickOnOven[i] = false;
                if (isFix[i]) {
                    sManager.Play(goodFXClip);
                    Debug.Log("ok");
                    Instantiate(goodEffect).transform.position = new Vector3(pies[i].transform.position.x, pies[i].transform.position.y + 0.5f, 0);
                    pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 1;
                    goodPiesCount++;
                    if (DificultyLevel.SelectedDifficulty == 1 && goodPiesCount == 15) {
                        Debug.Log("END GAME GOOD");
                        goodEnd();
                    }
                    else if (DificultyLevel.SelectedDifficulty == 0 && goodPiesCount == 10) {
                        Debug.Log("END GAME GOOD");
                        goodEnd();
                    }


                }
                else {
                    Debug.Log("not ok");
                    if (rotateCounter[i] > 0) {
                        Instantiate(burnEffect).transform.position = new Vector3(pies[i].transform.position.x, pies[i].transform.position.y + 0.5f, 0);
                        pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 2;

                    }
                    else {
                        pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 0;

                    }
                    if(lifeHUD.decreaseLifes() == 0) {
                        Debug.Log("end game bad");
                        canClick = false;
                        die(0);
                    }
                    else {
                        Debug.Log("bad hit");
                        
                        
                        sManager.Play(badFXClip);
                    }
                }

                Invoke("makePieDisapear2", 0.9f);
            }
            else if (target.name.Contains("3") && canClickOnOven[3]) {
                target.gameObject.GetComponent<Animator>().Play("down_usa_cuptor");
                i = 3;
                canClickOnOven[i] = false;
                if (isFix[i]) {
                    sManager.Play(goodFXClip);
                    Debug.Log("ok");
                    Instantiate(goodEffect).transform.position = new Vector3(pies[i].transform.position.x, pies[i].transform.position.y + 0.5f, 0);
                    pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 1;
                    goodPiesCount++;
                    if (DificultyLevel.SelectedDifficulty == 1 && goodPiesCount == 15) {
                        Debug.Log("END GAME GOOD");
                        goodEnd();
                    }
                    else if (DificultyLevel.SelectedDifficulty == 0 && goodPiesCount == 10) {
                        Debug.Log("END GAME GOOD");
                        goodEnd();
                    }
                }
                else {
                    Debug.Log("not ok");
                    if (rotateCounter[i] > 0) {
                        Instantiate(burnEffect).transform.position = new Vector3(pies[i].transform.position.x, pies[i].transform.position.y + 0.5f, 0);
                        pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 2;

                    }
                    else {
                        pies[i].GetComponent<ObjectSequence>().CurrentChildIndex = 0;

                    }

                    if(lifeHUD.decreaseLifes() == 0) {
                        Debug.Log("end game bad");
                        canClick = false;
                        die(0);
                    }
                    else {
                        Debug.Log("bad hit");
                        
                        
                        sManager.Play(badFXClip);
                    }
                }

                Invoke("makePieDisapear3", 0.9f);
            }
        }
    }

    /// <summary>
    /// makePieDisapear0 to 3 are called by name 0.9 s after a door click.
    /// </summary>
    private void makePieDisapear0() {
        pies[0].SetActive(false);
    }

    private void makePieDisapear1() {
        pies[1].SetActive(false);
    }

    private void makePieDisapear2() {
        pies[2].SetActive(false);
    }

    private void makePieDisapear3() {
        pies[3].SetActive(false);
    }

    /// <summary>
    /// Ends a won round: clicks stop, every hand tween is killed so the restart callbacks stop
    /// looping, and die(1) is called. The loss path calls die(0).
    /// </summary>
    private void goodEnd() {
        canClick = false;

        for (int i = 0; i < 4; i++) {
            // It runs over all four slots, including those turned off on difficulty 0; DOKill on a
            // transform with no tweens has no effect.
            minutes[i].transform.DOKill();
            hours[i].transform.DOKill();
        }
        
        die(1);
    }
    // Update is called once per frame
    void Update() {
        
    }
}
