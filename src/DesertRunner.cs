/*
 * Runs a timed runner round in which backgrounds scroll, obstacles spawn and slide left, and the
 * player jumps or slides past them. Start registers sounds and starts the tweens. The long
 * background tween's completion calls endGame, so its 50 s length sets the round's length.
 * sendObstacle repeats every 4.5 s until stopSendingObstacles cancels it at 44 s. Hits reported by
 * AiurelAnimator reach hitObstacle, which spends a life and either ends the round with die(0) or
 * pushes the ostrich forward and back. Update moves the progress bar and starts a jump or slide
 * while canClick is set; AiurelAnimator.backToRun sets canClick again.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;

    public class DesertRunner : MainGameScript {

        public Animator animator;
        public Transform bar; //progress indicator
        /// <summary>
        /// Indexed together with posForObstacles; sendObstacle picks the index from obstRand.
        /// </summary>
        public GameObject[] obstacles = new GameObject[4];
        public GameObject[] arrows = new GameObject[2];
        public GameObject ostrich;
        public GameObject longMovingBg;
        public GameObject shortMovingBg;
        public GameObject hitEffect;
        public GameObject upCol;
        public GameObject downCol;
        public LifeHUD lifeHUD;
        /// <summary>
        /// Cleared when Update starts a jump or slide and set again only by
        /// AiurelAnimator.backToRun, so one move plays at a time.
        /// </summary>
        public bool canClick = true;

        //audio clips
        public AudioClip bg;
        public AudioClip goodEndFX;
        public AudioClip vartejFX;
        public AudioClip hitFX;
        public AudioClip camilaFX;
        public AudioClip jumpFX;
        public AudioClip slideFX;
        public AudioClip auchFX;

        /// <summary>
        /// Set by jumpOrSlide on an arrow press and cleared when Update acts on it; a press while
        /// canClick is false stays pending until input is re-enabled.
        /// </summary>
        bool jump;
        bool slide;
        /// <summary>
        /// Set by endGame so Update stops taking input during the closing run.
        /// </summary>
        bool isEnd = false;
        /// <summary>
        /// Counts draws from obstRand; after every fourth draw obstRand is replaced by a fresh
        /// Randomizer over 0..3.
        /// </summary>
        int randRound = 0;
        SoundManager sManager;
        SoundClip goodEndFXClip; //Same play audio call for all of the effects and background
        SoundClip vartejFXClip;
        SoundClip camilaFXClip;
        SoundClip hitFXClip;
        SoundClip jumpFXClip;
        SoundClip slideFXClip;
        SoundClip auchFXClip;
        SoundClip bgClip;

        /// <summary>
        /// Spawn position for each obstacle index, read with the same index as obstacles in
        /// sendObstacle.
        /// </summary>
        Vector3[] posForObstacles = new Vector3[]{new Vector3(14.03f,-0.11f,0),new Vector3(11.62f,-4.1f,0), new Vector3(10.61f,-3.71f,0),
            new Vector3(11f,0.5f,0)};
        Randomizer obstRand = new Randomizer(0,3,false);
        /// <summary>
        /// Kept so Update can scale the bar from this starting y down to 0.
        /// </summary>
        float progressBarInitialY;

        void Start() {
            SoundManager.reset();
            sManager = SoundManager.getInstance();
            bgClip = sManager.addSound(bg,"BACKGROUND");
            goodEndFXClip = sManager.addSound(goodEndFX, "SFX");
            vartejFXClip = sManager.addSound(vartejFX, "SFX");
            camilaFXClip = sManager.addSound(camilaFX, "SFX");
            hitFXClip = sManager.addSound(hitFX, "SFX");
            jumpFXClip = sManager.addSound(jumpFX, "SFX");
            slideFXClip = sManager.addSound(slideFX, "SFX");
            auchFXClip = sManager.addSound(auchFX, "SFX");
            // Lowers the background layer so the effects on the SFX layer stand out over the
            // looping music.
            sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
            sManager.Play(bgClip).loop = true;

            progressBarInitialY = bar.localPosition.y;
            for (int i = 0; i < 2; i++) {
                arrows[i].SetActive(false);
            }
            shortMovingBg.transform.DOMove(new Vector3(-7.08f, shortMovingBg.transform.position.y, 0), 40).SetEase(Ease.Linear);
            // Moves 172.52 units in 50 s; this tween's OnComplete is the only call to endGame,
            // making it the round's clock.
            longMovingBg.transform.DOMove(new Vector3(-179.9f, longMovingBg.transform.position.y, 0), 50).SetEase(Ease.Linear).OnComplete(endGame);

            // With the first spawn at 2 s and one every 4.5 s, spawns fall at 2, 6.5, … 42.5 s;
            // the next would be at 47 s, so ten obstacles appear.
            Invoke("stopSendingObstacles",44f);
            upCol.SetActive(true);
            downCol.SetActive(false);
            InvokeRepeating("sendObstacle",2,4.5f);
        }

        void sendObstacle() {//called 10 times from the start
            int randomActual = obstRand.getRandom(false);
            randRound++;
            if (randRound == 4) {
                obstRand = new Randomizer(0,3,false);
                randRound = 0;
            }
            GameObject curObst = Instantiate(obstacles[randomActual]);
            curObst.transform.position = posForObstacles[randomActual];
            // Every branch moves the obstacle left and destroys it when the tween completes. Index
            // 0 travels 30 units in 8.5 s, while the others travel 25 units in 7 s, so speeds stay
            // near 3.5 units per second.
            if (randomActual == 2) {//muh obstacle can be one of the 4 animations (1 of the jumps or 2 of the bending)
                Randomizer rand = new Randomizer(0,3,false);
                curObst.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)rand.getRandom(false);
                curObst.transform.DOMove(new Vector3(
                    curObst.transform.position.x - 25f, curObst.transform.position.y
                    , 0),7f).SetEase(Ease.Linear).OnComplete(() => destroyObstacle(curObst));
            }else if(randomActual == 3){
                curObst.transform.DOMove(new Vector3(
                    curObst.transform.position.x - 25f, curObst.transform.position.y - 3.8f
                    , 0),7f).SetEase(Ease.Linear).OnComplete(() => destroyObstacle(curObst));
                sManager.Play(vartejFXClip);
            }else if(randomActual == 0){
                curObst.transform.DOMove(new Vector3(
                    curObst.transform.position.x -30f, curObst.transform.position.y
                    , 0),8.5f).SetEase(Ease.Linear).OnComplete(() => destroyObstacle(curObst));
            }else{
                curObst.transform.DOMove(new Vector3(
                    curObst.transform.position.x - 25f, curObst.transform.position.y
                    , 0),7f).SetEase(Ease.Linear).OnComplete(() => destroyObstacle(curObst));
            }
        }

        void destroyObstacle(GameObject curObst) {//called whenever an obstacle passes the entire screen
            Destroy(curObst);
        }

        void stopSendingObstacles() {//called after 44 seconds from the start
            // CancelInvoke with no arguments stops every Invoke pending on this component,
            // including the sendObstacle repeat.
            CancelInvoke();
        }

        /// <summary>
        /// Picks the effect position and sound by substrings of the obstacle's name. A name
        /// matching none of them still leaves the effect where Instantiate put it and still costs a
        /// life.
        /// </summary>
        public void hitObstacle(GameObject curObstacle) {
            Debug.Log(curObstacle.name);
            GameObject effect = Instantiate(hitEffect);
            if (curObstacle.name.Contains("Camila"))
            {
                curObstacle.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
                effect.transform.position = new Vector3(animator.gameObject.transform.position.x, animator.gameObject.transform.position.y + 3f, 0);
                sManager.Play(camilaFXClip);
            }
            else if (curObstacle.name.Contains("Groapa"))
            {
                // Tilts the character −15° over 0.15 s, and turnBack rotates it back upright over
                // another 0.15 s.
                animator.gameObject.transform.DORotate(new Vector3(0, 0, -15), 0.15f).SetEase(Ease.Linear).OnComplete(turnBack);
                effect.transform.position = new Vector3(animator.gameObject.transform.position.x, animator.gameObject.transform.position.y, 0);
                sManager.Play(hitFXClip);
            }
            else if (curObstacle.name.Contains("soparla") || curObstacle.name.Contains("cactus"))
            {
                effect.transform.position = new Vector3(animator.gameObject.transform.position.x + 0.2f, animator.gameObject.transform.position.y + 1.2f, 0);
                if (curObstacle.name.Contains("cactus"))
                {
                    sManager.Play(auchFXClip);
                }
                else
                {
                    sManager.Play(hitFXClip);
                }
            }
            else if (curObstacle.name.Contains("vartej")) {
                effect.transform.position = new Vector3(animator.gameObject.transform.position.x, animator.gameObject.transform.position.y + 3f, 0);
                sManager.Play(hitFXClip);
            }
            // A return of 0 from decreaseLifes ends the round as a loss. Any other value plays the
            // ostrich push instead.
            if (lifeHUD.decreaseLifes() == 0) {
                Debug.Log("end game bad");
                die(0);
            }else{
                Debug.Log("bad hit");
                // Pushes the ostrich 3.68 units right over 1.3 s; goBack then waits 1.5 s and
                // moves it 3.68 back, about 4.1 s in all.
                ostrich.transform.DOMove(new Vector3(ostrich.transform.position.x + 3.68f
                , ostrich.transform.position.y, 0), 1.3f).SetEase(Ease.Linear).OnComplete(goBack);
            }
        }

        void goBack() { 
            ostrich.transform.DOMove(new Vector3(ostrich.transform.position.x - 3.68f
                , ostrich.transform.position.y, 0), 1.3f).SetEase(Ease.Linear).SetDelay(1.5f);
        }

        void turnBack() {
            animator.gameObject.transform.DORotate(new Vector3(0, 0, 0), 0.15f).SetEase(Ease.Linear);
        }

        void jumpOrSlide(GameObject target,MouseEventType type){
            // Any target other than "up_arrow" counts as a slide; presses while canClick is false
            // are ignored here.
            if(type == MouseEventType.MouseDown && canClick){
                    if(target.name == "up_arrow"){
                        jump = true;
                    }
                    else
                    {
                        slide = true;
                    }
            }
        }



        void endGame(){
                isEnd = true;
                ostrich.GetComponent<Animator>().enabled = false;
                animator.Play("aiurel_running");
                // Snaps the character to the ground line, then runs it to the ostrich's x over 4
                // s. theEnd fires at 4.5 s, half a second after arrival.
                animator.gameObject.transform.position = new Vector3(animator.transform.position.x,-4.49f,0);
                animator.gameObject.transform.DOMove(new Vector3(
                    ostrich.gameObject.transform.position.x, animator.gameObject.transform.position.y
                    , 0),4).SetEase(Ease.Linear);
                Invoke("theEnd",4.5f);
                sManager.Play(goodEndFXClip);
        }

        void theEnd(){
            animator.gameObject.GetComponent<Animator>().enabled = false;
            // die(1) marks the win; hitObstacle uses die(0) for a loss.
            die(1);
        }

        void Update() {
            // proc is the scroll fraction, since the ×100 and ÷100 cancel: proc = (x + 7.38) /
            // −172. For example, x = −93.38 gives −86 / −172 = 0.5, and the bar sits at half its
            // starting y. At x = −179.38 proc reaches 1 and the bar reaches 0.
            float proc = (longMovingBg.transform.position.x + 7.38f) * 100f / -172f / 100f;
            float finalBarPos = progressBarInitialY + (-1f) * progressBarInitialY * proc;
            bar.localPosition = new Vector3(bar.localPosition.x, finalBarPos ,0);
            if (!isEnd) {
                 // Input.GetKey reads held state, so holding a key repeats the move whenever
                 // canClick returns. Jump is tested first, so it wins when both are requested.
                 if ((Input.GetKey(KeyCode.UpArrow) && canClick) || (jump && canClick)) {
                     canClick = false;
                     // Rises 1.3 units in 0.2 s; AiurelAnimator.afterJump brings the character
                     // back down.
                     animator.gameObject.transform.DOMove(new Vector3(
                         animator.gameObject.transform.position.x, animator.gameObject.transform.position.y + 1.3f
                         ,0),0.2f).SetEase(Ease.Linear);
                    animator.Play("aiurel_jumping_up", 0);  
                    sManager.Play(jumpFXClip);
                     jump = false;
                    }
                    else if ((Input.GetKey(KeyCode.DownArrow) && canClick) || (slide && canClick)) {
                        canClick = false;
                        // The slide swaps to the low collider pair, and AiurelAnimator.backToRun
                        // swaps them back.
                        upCol.SetActive(false);
                        downCol.SetActive(true);
                        animator.Play("aiurel_pe_fund_down", 0);
                        sManager.Play(slideFXClip);
                        slide = false;
                    }
                 }
        }

    }
