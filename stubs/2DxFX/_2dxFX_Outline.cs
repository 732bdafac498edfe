// Stand-in for the 2DxFX shader component _2dxFX_Outline: no rendering, only the enabled switch (from Behaviour).
using UnityEngine;

public class _2dxFX_Outline : MonoBehaviour
{
}
