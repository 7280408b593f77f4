/// <summary>
/// An int value held by reference; Value reads and writes it.
/// </summary>
public class PGInt
{
	public int Value { get; set; }

	public PGInt(int value)
	{
		Value = value;
	}
}
