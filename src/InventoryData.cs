/*
 * Inventory root; tests expect slots, counter and gold as fields 1 to 3.
 */
using System.Collections.Generic;

public class InventoryData
{
	public List<ItemSlot> Slots;
	public int CurrentUniqueID;
	public int _gold;
}
