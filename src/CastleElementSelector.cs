/*
 * Holds two inspector-set ObjectSequence arrays and defines no behaviour.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public class CastleElementSelector : MonoBehaviour
{
    public ObjectSequence[] numbers;
    public ObjectSequence[] forme;
}
