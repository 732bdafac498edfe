/*
 * Holds a chapter page index on a scene object and has no behaviour of its own.
 */
using UnityEngine;
using EduUtils.Interface.VirtualRevista;

using EduUtils.Events;

public class ContentButton : MonoBehaviour
{
    public int chapterPageIndex;
}
