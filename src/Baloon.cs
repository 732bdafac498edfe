/*
 * Shows one randomly chosen child of a balloon and pops the balloon on mouse down by spawning an
 * effect, playing the pop sound and taking itself off the balloon count and list kept by the
 * MainGarbagLifter on the object named SCRIPT.
 */
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class Baloon : MonoBehaviour
{
    private List<GameObject> baloons = new List<GameObject>();
    public ParticleSystemCleaner effectPrefab;

    /// <summary>
    /// Static, so every balloon draws from one shared semi-random sequence over 0 to 7.
    /// </summary>
    private static Randomizer baloonRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 7);

    // Start is called before the first frame update
    void Start()
    {
        // All direct children are hidden first so that only the one picked below stays visible.
        foreach(Transform child in this.transform)
        {
            this.baloons.Add(child.gameObject);
            child.gameObject.SetActive(false);
        }
        this.baloons[baloonRandom.getRandom()].SetActive(true);
        this.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doMouseEvent;
    }

    private void doMouseEvent(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.DOWN)
        {          
            // The effect spawns at a fixed offset in the balloon's local space, so it follows the
            // balloon's position, rotation and scale.
            Vector3 targetPos = this.transform.TransformPoint(new Vector3(0.001514435f, 1.38464f, 0));
            Instantiate(this.effectPrefab.gameObject, targetPos, new Quaternion());
            GameObject.Find("SCRIPT").GetComponent<MainGarbagLifter>().sManager.Play(GameObject.Find("SCRIPT").GetComponent<MainGarbagLifter>().popFXClip);
            DestroyImmediate(this.gameObject.GetComponent<MouseEventSystem>());
            DestroyImmediate(this.gameObject);
            GameObject.Find("SCRIPT").GetComponent<MainGarbagLifter>().countTheBaloons--;
            GameObject.Find("SCRIPT").GetComponent<MainGarbagLifter>().curBaloons.Remove(target);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
