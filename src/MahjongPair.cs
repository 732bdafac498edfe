using UnityEngine;

/// <summary>
/// Pair of tiles treated as unordered: (a, b) equals (b, a).
/// </summary>
public class MahjongPair
{
	public MahjongPiece piece1;
	public MahjongPiece piece2;

	public MahjongPair(MahjongPiece piece1,MahjongPiece piece2)
	{
		this.piece1 = piece1;
		this.piece2 = piece2;
	}

	public override bool Equals(object bObj)
    {
        MahjongPair b = (MahjongPair)bObj;

		// Pieces compare by reference, so two different pieces showing the same character are not
		// equal here.
		return (b.piece1 == piece1 && b.piece2==piece2) || (b.piece1 == piece2 && b.piece2==piece1);
    }

    public override int GetHashCode()
    {
		return base.GetHashCode();
    }
}
