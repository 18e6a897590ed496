/*
 * Round-trips a sample inventory through InventorySerializer: it writes two slots, a counter and
 * gold to a file, reopens that file, reads it back and prints every field, so any lost or altered
 * value shows on the console.
 */
using System;
using System.Collections.Generic;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		string path = args.Length > 0 ? args[0] : "inventory.bin";
		InventorySerializer serializer = new InventorySerializer();
		InventoryData inventory = new InventoryData
		{
			Slots = new List<ItemSlot>
			{
				new ItemSlot { UniqueID = 1, _level = 3, _count = 1, _code = 1001, _durability = 80 },
				new ItemSlot { UniqueID = 2, _count = 25, _code = 2005 }
			},
			CurrentUniqueID = 2,
			_gold = 1500
		};
		using (FileStream file = File.Create(path))
		{
			serializer.Serialize(file, inventory);
		}
		InventoryData loaded;
		using (FileStream file = File.OpenRead(path))
		{
			// A null second argument makes the serializer build a new object of the given type
			// instead of filling an existing one.
			loaded = (InventoryData)serializer.Deserialize(file, null, typeof(InventoryData));
		}
		Console.WriteLine($"gold {loaded._gold}, current unique id {loaded.CurrentUniqueID}");
		foreach (ItemSlot slot in loaded.Slots)
		{
			Console.WriteLine($"slot {slot.UniqueID}: code {slot._code}, level {slot._level}, count {slot._count}, durability {slot._durability}");
		}
	}
}
