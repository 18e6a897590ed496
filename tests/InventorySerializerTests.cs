/*
 * Checks InventorySerializer against hand-written bytes and round trips: exact output for a small
 * inventory, lossless edge values, zero fields left out, unknown fields skipped, loading into an
 * existing object appending to its list, and refusal of derived and unregistered types. Save and
 * Load wrap a MemoryStream so each test works on plain byte arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class InventorySerializerTests
{
	private class SubSlot : ItemSlot
	{
	}
	private class Unknown
	{
	}
	private static byte[] Save(object value)
	{
		MemoryStream stream = new MemoryStream();
		new InventorySerializer().Serialize(stream, value);
		return stream.ToArray();
	}
	/// <summary>
	/// Passing into loads on top of that object; the default null makes the serializer create a new
	/// T.
	/// </summary>
	private static T Load<T>(byte[] bytes, T into = null) where T : class
	{
		return (T)new InventorySerializer().Deserialize(new MemoryStream(bytes), into, typeof(T));
	}
	[Fact]
	public void SavesInventoryAsHandWorkedBytes()
	{
		InventoryData inventory = new InventoryData
		{
			Slots = new List<ItemSlot> { new ItemSlot { UniqueID = 1, _level = 2, _count = 3, _code = 4, _durability = 5 } },
			CurrentUniqueID = 7,
			_gold = 300
		};
		// Tag 0x0A is field 1, length-delimited, followed by 10 bytes of slot; 0x10 and 0x18 are
		// fields 2 and 3 as varints; 300 becomes 0xAC 0x02 because its low seven bits 0x2C get the
		// continuation bit 0x80 and 300 >> 7 is 2.
		byte[] expected = { 0x0A, 0x0A, 0x08, 1, 0x10, 2, 0x18, 3, 0x20, 4, 0x28, 5, 0x10, 7, 0x18, 0xAC, 0x02 };
		Assert.Equal(expected, Save(inventory));
	}
	[Fact]
	public void LoadsSavedInventory()
	{
		InventoryData saved = new InventoryData
		{
			Slots = new List<ItemSlot>
			{
				new ItemSlot { UniqueID = 11, _level = 255, _count = -3, _code = 1000001, _durability = 32000 },
				new ItemSlot { UniqueID = 12, _level = 1, _count = 99, _code = 7, _durability = 1 }
			},
			CurrentUniqueID = 12,
			_gold = 123456
		};
		InventoryData loaded = Load<InventoryData>(Save(saved));
		Assert.Equal(12, loaded.CurrentUniqueID);
		Assert.Equal(123456, loaded._gold);
		Assert.Equal(2, loaded.Slots.Count);
		for (int i = 0; i < 2; i++)
		{
			ItemSlot a = saved.Slots[i], b = loaded.Slots[i];
			Assert.Equal((a.UniqueID, a._level, a._count, a._code, a._durability), (b.UniqueID, b._level, b._count, b._code, b._durability));
		}
	}
	[Fact]
	public void SavesAndLoadsOneItemSlot()
	{
		ItemSlot slot = new ItemSlot { UniqueID = 3, _level = 4, _count = 5, _code = 6, _durability = 7 };
		ItemSlot loaded = Load<ItemSlot>(Save(slot));
		Assert.Equal((3, (byte)4, (short)5, 6, (short)7), (loaded.UniqueID, loaded._level, loaded._count, loaded._code, loaded._durability));
	}
	[Fact]
	public void ZerosAreOmittedAndEmptyStreamLoadsZerosWithNullSlots()
	{
		// Zero-valued fields and a null list write nothing, so a default object saves as zero
		// bytes.
		Assert.Empty(Save(new InventoryData()));
		Assert.Empty(Save(new ItemSlot()));
		InventoryData loaded = Load<InventoryData>(new byte[0]);
		Assert.Null(loaded.Slots);
		Assert.Equal((0, 0), (loaded.CurrentUniqueID, loaded._gold));
	}
	[Fact]
	public void UnknownFieldsAreSkippedInBothClasses()
	{
		// Field 4 (length-delimited) in InventoryData; field 7 (varint) in the slot.
		byte[] bytes = { 0x22, 2, 0xAA, 0xBB, 0x0A, 4, 0x38, 1, 0x08, 2, 0x18, 10 };
		InventoryData loaded = Load<InventoryData>(bytes);
		Assert.Equal(10, loaded._gold);
		Assert.Equal(2, Assert.Single(loaded.Slots).UniqueID);
	}
	[Fact]
	public void LoadingIntoExistingInventoryAppendsSlots()
	{
		ItemSlot first = new ItemSlot { UniqueID = 1 };
		List<ItemSlot> slots = new List<ItemSlot> { first };
		InventoryData existing = new InventoryData { Slots = slots, _gold = 9 };
		// Slot 5, current unique id 3, then field 1 again: slot 6.
		byte[] bytes = { 0x0A, 2, 0x08, 5, 0x10, 3, 0x0A, 2, 0x08, 6 };
		Assert.Same(existing, Load(bytes, existing));
		Assert.Same(slots, existing.Slots);
		// The existing slot stays first and each field-1 entry in the stream adds one more; _gold
		// keeps 9 because the stream has no field 3.
		Assert.Equal(new[] { 1, 5, 6 }, existing.Slots.ConvertAll(s => s.UniqueID));
		Assert.Equal((3, 9), (existing.CurrentUniqueID, existing._gold));
	}
	[Fact]
	public void SubclassAndUnknownTypeAreRefused()
	{
		// A derived slot type is refused even though it adds no fields.
		Assert.Throws<InvalidOperationException>(() => Save(new InventoryData { Slots = new List<ItemSlot> { new SubSlot() } }));
		Assert.Throws<InvalidOperationException>(() => Save(new Unknown()));
	}
}
