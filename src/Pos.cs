/// <summary>
/// A board place: x is the column, y the row.
/// </summary>
public struct Pos
{
	public int x;
	public int y;

	public Pos(int _x, int _y)
	{
		x = _x;
		y = _y;
	}
}
