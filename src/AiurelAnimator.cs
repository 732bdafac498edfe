/*
 * Drives the runner character's animation clips and passes its trigger hits to the DesertRunner
 * script. Jump and slide freeze the Animator for one second, then resume with the landing or
 * stand-up clip. backToRun restores the standing collider pair and sets mainRef.canClick, and
 * DesertRunner's Update needs that flag before it starts another move.
 */
using UnityEngine;
using DG.Tweening;

    public class AiurelAnimator : MonoBehaviour {

        public DesertRunner mainRef;
        public Animator aiurel;

        void Start() {

        }

        public void backToRun() {//to be called at the end of the jump/slide animation
            mainRef.upCol.SetActive(true);
            mainRef.downCol.SetActive(false);
            aiurel.Play("aiurel_running", 0);
            mainRef.canClick = true;
        }

        public void delayJumpAnim() {
            // Disabling the Animator holds the current pose until afterJump runs; Invoke finds
            // afterJump by its name string.
            aiurel.gameObject.GetComponent<Animator>().enabled = false;
            Invoke("afterJump", 1);
        }

        void afterJump() {
            aiurel.gameObject.GetComponent<Animator>().enabled = true;
            // The 1.3 drop undoes the 1.3 rise that DesertRunner.Update applies on jump, so the
            // character lands at its start height.
            aiurel.gameObject.transform.DOMove(new Vector3(aiurel.gameObject.transform.position.x, aiurel.gameObject.transform.position.y - 1.3f, 0), 0.3f).SetEase(Ease.Linear);
            aiurel.Play("aiurel_jumping_down", 0);
        }

        public void delaySlideAnim() {
            aiurel.gameObject.GetComponent<Animator>().enabled = false;
            Invoke("afterSlide", 1);
        }

        void afterSlide() {
            aiurel.gameObject.GetComponent<Animator>().enabled = true;
            aiurel.Play("aiurel_pe_fund_up", 0);
        }


        /// <summary>
        /// Every trigger contact counts as a hit, and DesertRunner picks the effect and sound from
        /// the other object's name.
        /// </summary>
        void OnTriggerEnter2D(Collider2D other) {
            mainRef.hitObstacle(other.gameObject);
        }

        void Update() {

        }
    }
