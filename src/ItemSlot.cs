/// <summary>
/// One item slot; tests expect its five fields saved as varint fields 1 to 5.
/// </summary>
public class ItemSlot
{
	public int UniqueID;
	public byte _level;
	public short _count;
	public int _code;
	public short _durability;
}
