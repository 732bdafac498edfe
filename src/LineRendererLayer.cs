// Sets the sorting layer of the LineRenderer on its object.
using UnityEngine;

public class LineRendererLayer : MonoBehaviour
{
    private string layerName;

    public string sortingLayer
    {
        get { return layerName; }
        set
        {
            layerName = value;
            LineRenderer line = GetComponent<LineRenderer>();
            if (line != null)
            {
                line.sortingLayerName = value;
            }
        }
    }
}
