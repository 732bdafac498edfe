/*
 * On Awake, gives every ObjectSequence on this object and its active children a CurrentChildIndex
 * drawn from one randomizer and a z rotation, in degrees, drawn from another; x and y rotation
 * become 0.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public class BadPaws : MonoBehaviour
{
    Randomizer badPawRandom = Randomizer.CreateRandomizer<EduUtils.GameUtil.RandomizerRules.SemiRandom>(1, 5);
    Randomizer rotationRandom = Randomizer.CreateRandomizer<EduUtils.GameUtil.RandomizerRules.SemiRandom>(10, 270);


    public ObjectSequence[] allBadPaws;

    void Awake()
    {
        allBadPaws=gameObject.GetComponentsInChildren<ObjectSequence>();

        foreach(ObjectSequence obj in allBadPaws)
        {
            obj.CurrentChildIndex = (uint)badPawRandom.getRandom();
            obj.gameObject.transform.eulerAngles = new Vector3(0, 0, rotationRandom.getRandom());

        }
    }
    
}
