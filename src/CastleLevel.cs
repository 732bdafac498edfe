/*
 * Runs one castle-building puzzle in which the player drags shapes from a selector onto grid
 * cells. At start it counts how many pieces of each shape the grid needs and shows those counts in
 * the selector. formMouseEvent starts a drag by spawning bigShape, Update keeps it under the
 * cursor, and elementClick drops it, either filling the cell or costing a life. Each good fill
 * decrements the selector counter, and once checkGrid finds every needed cell filled the level
 * raises LevelComplete. Sounds, lives and the click gate come from the CastleLevelManager on the
 * object named SCRIPT.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Visual;


using EduUtils.Events;
using EduUtils.Common;

public class CastleLevel : MonoBehaviour {
    public CastleElement[] elements;
    public List<CastleElement.ElementType> neededElements = new List<CastleElement.ElementType>();
    public List<int> neededElementCount = new List<int>();
    public List<GameObject> placedAlready = new List<GameObject>();
    public int avialbleDoubleRect;
    public int avialbleTripleRect;

    public CastleElementSelector selector;
    public ObjectSequence bigShapePrefab;
    ObjectSequence bigShape;
    /// <summary>
    /// Selector slot of the shape being dragged, so that a successful drop decrements the matching
    /// counter.
    /// </summary>
    int lastSelectedIndex;
    GameObject currentSelected;
    
    public event UnityAction LevelComplete;

    public void Awake() {
        // Reopens clicking on the manager, which elementClick closes when a level completes.
        GameObject.Find("SCRIPT").GetComponent<CastleLevelManager>().canClick = true;
        placedAlready = new List<GameObject>();

        //generate needed elements
        int i;  
        // neededElements and neededElementCount are parallel lists that share an index, with types
        // in first-seen order. EMPTY elements are not counted but still get a click listener.
        foreach (CastleElement ce in elements) {
            if (ce.type != CastleElement.ElementType.EMPTY) {
                //if CastleElement type exists in array need increment
                if (neededElements.IndexOf(ce.type) == -1) {
                    neededElements.Add(ce.type);
                    neededElementCount.Add(1);
                }
                //else just increment neededElement index
                else {
                    i = neededElements.IndexOf(ce.type);
                    neededElementCount[i] = neededElementCount[i] + 1;
                }
            }
            ce.gameObject.AddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(elementClick);
        }

        //so we dont put double the needed items on scene - divide by 2 and triple the items need to be divided by 3
        for (int j = 0; j < neededElements.Count; j++) {
            // Cell counts become piece counts by integer division: six RECT_TRIPLE cells give 2
            // pieces, and five DOME cells also give 2.
            if (neededElements[j] == CastleElement.ElementType.DOME)
                (neededElementCount[j]) /= 2;

            if (neededElements[j] == CastleElement.ElementType.FLAT_TRIANGLE)
                (neededElementCount[j]) /= 2;

            if (neededElements[j] == CastleElement.ElementType.RECT_DOUBLE)
                (neededElementCount[j]) /= 2;

            if (neededElements[j] == CastleElement.ElementType.RECT_TRIPLE)
                (neededElementCount[j]) /= 3;
        }

        //make sure the needed things are enabled and the unused are hidden 
        RenderNeeded();

        //this allows mouse events to be detected
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        // GetOrAddComponent means a form that already carries a MouseEventSystem gets the handler
        // on that component rather than on a second one.
        for (int j = 0; j < selector.forme.Length; j++) {
            selector.forme[j].gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += 
                new GenericMouseEvent<GameObject>.MouseDelegate(formMouseEvent);
        }
    }

    void elementClick(GameObject targetGameObject, MouseEventType type) {
        // Drops are handled on mouse release over a cell, and with no active drag there is nothing
        // to place.
        if (type == MouseEventType.UP) {
            if (bigShape == null) {
                return;
            }
            
            // The forme child index is the shape type minus one (see RenderNeeded), so adding one
            // restores the type: child 2 fills as type 3. fill decides whether that shape fits
            // this cell.
            if (targetGameObject.GetComponent<CastleElement>().fill((CastleElement.ElementType)(bigShape.CurrentChildIndex + 1))) {
                Debug.Log("good fill");
                GameObject.Find("SCRIPT").GetComponent<CastleLevelManager>().sManager.Play(GameObject.Find("SCRIPT").GetComponent<CastleLevelManager>().goodFXClip);
                // Counts down the slot chosen in formMouseEvent; once it reaches zero, that slot
                // can no longer start a drag.
                selector.numbers[lastSelectedIndex].CurrentChildIndex -= 1;
                if (checkGrid()) {
                    Debug.Log("levelDone!");
                    // Blocks the restart button until the manager loads the next level.
                    GameObject.Find("SCRIPT").GetComponent<CastleLevelManager>().canClick = false;

                    if (LevelComplete != null) {
                        LevelComplete();
                    }
                }
                else {
                    Debug.Log("Level not done!");
                }
            }
            else {
                Debug.Log("bad fill");
                // Losing the last life ends the game with result 0; otherwise only the bad sound
                // plays.
                if (GameObject.Find("SCRIPT").GetComponent<CastleLevelManager>().lifeHUD.decreaseLifes() == 0) {
                    Debug.Log("end game bad");
                    GameObject.Find("SCRIPT").GetComponent<CastleLevelManager>().die(0);
                }
                else {
                    Debug.Log("bad hit");
                    GameObject.Find("SCRIPT").GetComponent<CastleLevelManager>().sManager.Play(GameObject.Find("SCRIPT").GetComponent<CastleLevelManager>().badFXClip);
                }
            }

            // The dragged shape is destroyed after every drop, good or bad, so each drag places at
            // most one piece.
            GameObject.DestroyImmediate(bigShape.gameObject);
            bigShape = null;
        }
    }

    /// <summary>
    /// The level counts as done only when every non-EMPTY element is filled. EMPTY cells are ignored.
    /// </summary>
    private bool checkGrid() {
        foreach (CastleElement ce in elements) {
            if (ce.filled == false && ce.type != CastleElement.ElementType.EMPTY) {
                Debug.Log("false(" + ce.name + ".filled=" + ce.filled +")");
                return false;
            }
        }
        Debug.Log("true");
        return true;
    }

    private void Update() {
        if (bigShape != null) {
            // Converts the cursor from screen to world space and sets z to zero so the shape stays
            // in the 2D plane.
            Vector3 pos = EDUCam.Instance.mousePosition;
            pos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(pos);
            pos.z = 0f;
            bigShape.transform.position = pos;

            // Any button release also destroys the dragged shape here, whether or not it landed on
            // a cell.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2)) {
                Debug.Log("Irelevant mouse Up");
                GameObject.DestroyImmediate(bigShape.gameObject);
                bigShape = null;
            }
        }
    }

    void formMouseEvent(GameObject targetGameObject, MouseEventType type) {
        if (type == MouseEventType.DOWN) {
            ObjectSequence targetForm = targetGameObject.GetComponent<ObjectSequence>();
            int targetIndex = System.Array.IndexOf(selector.forme, targetForm);
            // A drag starts only while this slot still has pieces left. The spawned shape shows
            // the same child as the form, so it carries the same type.
            if (selector.numbers[targetIndex].CurrentChildIndex > 0) {
                //instantiate bigPjece
                bigShape = GameObject.Instantiate(bigShapePrefab);

                //set bigPjece type = target type
                bigShape.CurrentChildIndex = targetForm.CurrentChildIndex;

                lastSelectedIndex = targetIndex;
            }
        }
    }

    private void RenderNeeded() {
        for (int j = 0; j < selector.forme.Length; j++) {
            // Slots beyond the number of needed types are hidden: with two needed types and four
            // slots, slots 2 and 3 disappear. The remaining slots show each type's piece count and
            // shape, in first-seen order.
            if (j > neededElementCount.Count - 1) {
                selector.numbers[j].gameObject.SetActive(false);
                selector.forme[j].gameObject.SetActive(false);
            } else {
                selector.numbers[j].gameObject.SetActive(true);
                selector.forme[j].gameObject.SetActive(true);
                selector.numbers[j].CurrentChildIndex = (uint)neededElementCount[j];
                selector.forme[j].CurrentChildIndex = (uint)neededElements[j] - 1;
            }
        }
    }
}
