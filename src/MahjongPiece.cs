/*
 * Holds a piece's links to other pieces, and isCovered reports true as soon as any piece in
 * covering has an active GameObject, and false when none does or the list is empty.
 */
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class MahjongPiece : MonoBehaviour {
	public _2dxFX_ColorRGB effect;
	public BoxCollider2D myCollider;
	public MahjongPiece pair;
	public ObjectSequence character;
	public bool pairProcessed=false;
	public bool eventProcessed=false;
	public List<MahjongPiece> covering=new List<MahjongPiece>();
	public List<MahjongPiece> blockers = new List<MahjongPiece>();

	private SpriteRenderer currentRenderer;

    public bool isCovered()
    {
        bool covered = false;

		foreach(MahjongPiece piece in covering)
        {
			if (piece.gameObject.activeSelf)
			{
				covered = true;
				break;
			}

        }

		return covered;
    }

}
