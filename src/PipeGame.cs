using UnityEngine;
using System.Collections.Generic;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Events;

	public class PipeGame : MainGameScript {
        bool canClick = true;
        public GridRep grid;
        public BoxCollider2D startCollider; //refference from the hierarchy
        public BoxCollider2D endCollider; //refference from the hierarchy
        public GridPoint GridStart; //refference from the hierarchy
        public int maxPipes; //refference from the hierarchy
        public GameObject face; //refference from the hierarchy
        [ReadOnly]
        public bool gameEnded = false; //used to stop checking the pipes after it has been winning
        public bool needToCheckPipes = false;
        public Sprite[] emptySprites; //refference from the hierarchy, all sprites with the empty pipe
        public Sprite[] fullSprites; //refference from the hierarchy, all sprites with the full pipe
        //audio clips
        public AudioClip bg;
        public AudioClip clickFX;
        public AudioClip endFX;

        public ParticleSystemCleaner hearts;
        ObjectSequence[] allPipeParents;
        SoundManager sManager;
        SoundClip clickFXClip; //Same play audio call for all of the effects
        SoundClip endFXClip;
        SoundClip bgClip;
        void Start() {
            SoundManager.reset();
            sManager = SoundManager.getInstance();
            bgClip = sManager.addSound(bg, "BACKGROUND");
            clickFXClip = sManager.addSound(clickFX, "SFX");
            endFXClip = sManager.addSound(endFX, "SFX");
            sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
            sManager.Play(bgClip).loop = true;
            // Draws pipe frames 1..maxPipes without repeats until the pool runs out; the loop
            // below subtracts 1 to get a zero-based child index.
            Randomizer randomizer = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, maxPipes, false);
            allPipeParents = grid.gameObject.GetComponentsInChildren<ObjectSequence>();
            foreach (ObjectSequence pipeParent in allPipeParents)
            {
                pipeParent.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += handlePipeClick; //Add event listener to all of the pipes
                pipeParent.CurrentChildIndex = (uint)(randomizer.getRandom(false) - 1);
            }
        }

        void handlePipeClick(GameObject target, MouseEventType type) {
            if (type == MouseEventType.MouseDown && canClick)
            {
                sManager.Play(clickFXClip);
                // Cycles 0..maxPipes and wraps to 0, so a pipe takes maxPipes + 1 clicks to come
                // back to the same frame.
                if (target.GetComponent<ObjectSequence>().CurrentChildIndex == maxPipes)
                {
                    target.GetComponent<ObjectSequence>().CurrentChildIndex = 0; //if pipe is max, show first pipe image
                } else
                {
                    target.GetComponent<ObjectSequence>().CurrentChildIndex++; //change pipe image
                }
                needToCheckPipes = true;
            }
        }

        void checkPipes()
        {
            // The start cell is looked up every frame, so a rotation is picked up on the next
            // Update once the child index changes.
            Pipe startingPipe = grid[GridStart.x][GridStart.y].GetComponent<ObjectSequence>().CurrentChild.GetComponent<Pipe>();
            // Water enters the start pipe at whichever end touches the start collider; end 1 wins
            // when both touch.
            if (startCollider.bounds.Intersects(startingPipe.colliders[0].bounds) || startCollider.bounds.Intersects(startingPipe.colliders[1].bounds))
            {
                if (startCollider.bounds.Intersects(startingPipe.colliders[1].bounds))
                {
                    startingPipe.inputIndex = 1;
                } else
                {
                    startingPipe.inputIndex = 0;
                }
                List<Pipe> connectedPipes = getConnectedPipes(startingPipe);
                // Always true, since the list holds at least the start pipe.
                if (connectedPipes.Count > 0) {
                    foreach (ObjectSequence pipeParent in allPipeParents)
                    {
                        Pipe selectedPipe = pipeParent.CurrentChild.GetComponent<Pipe>();
                        if (connectedPipes.Contains(selectedPipe)) {
                            // Sprite arrays are indexed by child index, so they need as many
                            // entries as the sequence has children (maxPipes + 1).
                            selectedPipe.gameObject.GetComponent<SpriteRenderer>().sprite = fullSprites[pipeParent.CurrentChildIndex];
                        } else {
                            selectedPipe.gameObject.GetComponent<SpriteRenderer>().sprite = emptySprites[pipeParent.CurrentChildIndex];
                        }
                    }
                    // Only the last pipe in the chain counts; the level is won when its free end
                    // touches the end collider.
                    if (getOutputCollider(connectedPipes[connectedPipes.Count - 1]).bounds.Intersects(endCollider.bounds))
                    {
                        showHeadAndHearts();
                        // Stops Update from calling checkPipes again, so the win sequence starts
                        // once.
                        gameEnded = true;
                    } 
                }
            } else
            {
                // The start end is turned away, so no pipe holds water.
                foreach (ObjectSequence pipeParent in allPipeParents)
                    pipeParent.CurrentChild.GetComponent<SpriteRenderer>().sprite = emptySprites[pipeParent.CurrentChildIndex];
            }
        }

        void showHeadAndHearts(){
            canClick = false;
            hearts.gameObject.SetActive(true);
            // The win callback runs only after the hearts particle system reports it is done.
            hearts.ParticleSystemDone += gameDone;//setez ascultatorul
            sManager.Play(endFXClip);
        }

        void gameDone(ParticleSystemEvent target) {
            Debug.Log("end game good!");
            die(1);
        }

        List<Pipe> getConnectedPipes(Pipe firstPipe)
        {
            List<Pipe> connectedPipes = new List<Pipe>();
            List<Pipe> allPipes = new List<Pipe>();
            connectedPipes.Add(firstPipe);
            foreach (ObjectSequence pipeParent in allPipeParents)
            {
                allPipes.Add(pipeParent.CurrentChild.GetComponent<Pipe>());
            }
            Pipe t = firstPipe;
            // Walks the chain from the start pipe, each step taking the first other pipe touching
            // the current output end; a pipe left behind is dropped from allPipes, so a loop of
            // pipes that touch in a circle ends the walk.
            while (getConnectedPipe(t, allPipes) != null)
            {
                allPipes.Remove(t);
                t = getConnectedPipe(t, allPipes);
                connectedPipes.Add(t);
            }
            return connectedPipes;
        }

        Pipe getConnectedPipe(Pipe currentPipe, List<Pipe> allPipes)
        {
            // Called before the loop so inputIndex on the current pipe is set; getConnectedPipe
            // sets it on the pipe it returns.
            BoxCollider2D outputCollider = getOutputCollider(currentPipe);
            foreach (Pipe nextPipe in allPipes)
            {
                if (nextPipe != currentPipe)
                {
                    if (outputCollider.bounds.Intersects(nextPipe.colliders[0].bounds) || outputCollider.bounds.Intersects(nextPipe.colliders[1].bounds))
                    {
                        if (outputCollider.bounds.Intersects(nextPipe.colliders[1].bounds))
                        {
                            nextPipe.inputIndex = 1;
                        } else
                        {
                            nextPipe.inputIndex = 0;
                        }
                        return nextPipe;
                    }
                }
            }
            return null; //couldn't find connected pipe
        }

        BoxCollider2D getOutputCollider(Pipe currentPipe)
        {
            // A pipe's output is the end opposite its input; the trigger flags are flipped so that
            // only the input end is a trigger.
            if (currentPipe.inputIndex == 0)
            {
                currentPipe.colliders[0].isTrigger = true;
                currentPipe.colliders[1].isTrigger = false;
                return currentPipe.colliders[1];
            } else if (currentPipe.inputIndex == 1)
            {
                currentPipe.colliders[0].isTrigger = false;
                currentPipe.colliders[1].isTrigger = true;
                return currentPipe.colliders[0];
            } else
            {
                // Reached when inputIndex holds neither 0 nor 1, i.e. before any chain step has
                // set it.
                throw new System.Exception("No input yet!");                
            }
        }

        void Update() {
            if (!gameEnded) {
                checkPipes();
            }
        }
	}
