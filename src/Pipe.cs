/*
 * Holds a pipe piece's colliders, grid position and input index, default -1.
 */
using EduUtils.GameUtil;
using UnityEngine;

[ExecuteInEditMode]
public class Pipe : MonoBehaviour
{
    public BoxCollider2D[] colliders;
    public GridPoint position;
    public int inputIndex = -1;

    void Start()
    {

    }


    void Update()
    {
        
    }
}
