/*
 * Animates an oven door and resets one oven's state in the PieClock reference when a pie's
 * rotation ends. waitForUp plays the door-up clip after a 1.5 s delay. playIdle finds the oven
 * index from a digit 0–3 in the Animator's name. It re-enables clicks on that oven, shows its pie
 * at the first image and zeroes its rotate counter, then plays the idle clip.
 */
using UnityEngine;
using EduUtils.Visual;

	public class DoorBehavior : MonoBehaviour {

		public Animator animator;
		public PieClock reference;


        void Start() {

        }

        public void waitForUp(){
			animator.StopPlayback();
			Invoke("goUp",1.5f);
		}

		public void goUp(){
			animator.Play("up_usa_cuptor",0);
        }

        public void playIdle() { //called at the end of pie's rotation
            // Digits are tested in order 0 to 3, so a name such as "oven_10" matches "0" first and
            // resets oven 0. A name with none of these digits only plays idle.
            if (animator.name.Contains("0")) {
                reference.canClickOnOven[0] = true;
                reference.pies[0].SetActive(true);
                reference.rotateCounter[0] = 0;
                reference.pies[0].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
            } else if (animator.name.Contains("1")) {
                reference.canClickOnOven[1] = true;
                reference.pies[1].SetActive(true);
                reference.rotateCounter[1] = 0;
                reference.pies[1].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
            } else if (animator.name.Contains("2")) {
                reference.canClickOnOven[2] = true;
                reference.pies[2].SetActive(true);
                reference.rotateCounter[2] = 0;
                reference.pies[2].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
            } else if (animator.name.Contains("3")) {
                reference.canClickOnOven[3] = true;
                reference.pies[3].SetActive(true);
                reference.rotateCounter[3] = 0;
                reference.pies[3].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
            }
            animator.Play("idle_usa_cuptor", 0);
        }

        void Update() {

        }
	}
