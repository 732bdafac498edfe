// Stand-in for the 2DxFX shader component _2dxFX_Color: no rendering, only the tint colour field.
using UnityEngine;

public class _2dxFX_Color : MonoBehaviour
{
    public Color _Color = new Color(1f, 1f, 1f, 1f);
}
