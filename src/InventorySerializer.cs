/*
 * Encodes and decodes ItemSlot and InventoryData in protobuf wire format through a hand-written
 * protobuf-net TypeModel. GetKeyImpl maps a type to its index in knownTypes, and Serialize and
 * Deserialize switch on that index to call the typed Write and Read methods. InventoryData carries
 * each slot as a nested length-delimited message, so its Write and Read call the ItemSlot versions
 * between StartSubItem and EndSubItem. Writers omit zero-valued fields, and readers assign only
 * the fields present in the message.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed class InventorySerializer : TypeModel
{
	/// <summary>
	/// Order matters: a type's index here is the key that Serialize and Deserialize switch on, so
	/// ItemSlot is 0 and InventoryData is 1.
	/// </summary>
	private static readonly Type[] knownTypes = new Type[]
	{
		typeof(ItemSlot),
		typeof(InventoryData)
	};
	private static void Write(ItemSlot obj, ProtoWriter dest)
	{
		// Only the exact type is accepted, so an object of a derived type throws instead of being
		// written as its base type.
		if (obj.GetType() != typeof(ItemSlot))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ItemSlot), obj.GetType());
		}
		int uniqueID = obj.UniqueID;
		// A zero value is not written at all, so on reading the target keeps whatever value it
		// already held for this field.
		if (uniqueID != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(uniqueID, dest);
		}
		byte level = obj._level;
		if (level != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteByte(level, dest);
		}
		short count = obj._count;
		if (count != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt16(count, dest);
		}
		int code = obj._code;
		if (code != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			ProtoWriter.WriteInt32(code, dest);
		}
		short durability = obj._durability;
		if (durability != 0)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
			ProtoWriter.WriteInt16(durability, dest);
		}
	}
	private static ItemSlot Read(ItemSlot obj, ProtoReader source)
	{
		int fieldNumber;
		// ReadFieldHeader returns 0 at the end of the current message or sub-message, which ends
		// the loop.
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber != 2)
				{
					if (fieldNumber != 3)
					{
						if (fieldNumber != 4)
						{
							if (fieldNumber != 5)
							{
								// Every branch creates the object on demand, so a caller-supplied
								// object is filled in place and a fresh one is registered with
								// NoteObject before its fields are set; unknown field numbers are
								// then skipped.
								if (obj == null)
								{
									obj = new ItemSlot();
									ProtoReader.NoteObject(obj, source);
								}
								source.SkipField();
							}
							else
							{
								if (obj == null)
								{
									obj = new ItemSlot();
									ProtoReader.NoteObject(obj, source);
								}
								obj._durability = source.ReadInt16();
							}
						}
						else
						{
							if (obj == null)
							{
								obj = new ItemSlot();
								ProtoReader.NoteObject(obj, source);
							}
							obj._code = source.ReadInt32();
						}
					}
					else
					{
						if (obj == null)
						{
							obj = new ItemSlot();
							ProtoReader.NoteObject(obj, source);
						}
						obj._count = source.ReadInt16();
					}
				}
				else
				{
					if (obj == null)
					{
						obj = new ItemSlot();
						ProtoReader.NoteObject(obj, source);
					}
					obj._level = source.ReadByte();
				}
			}
			else
			{
				if (obj == null)
				{
					obj = new ItemSlot();
					ProtoReader.NoteObject(obj, source);
				}
				obj.UniqueID = source.ReadInt32();
			}
		}
		// A message with no fields still yields a new ItemSlot, never null.
		if (obj == null)
		{
			obj = new ItemSlot();
			ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	private static void Write(InventoryData obj, ProtoWriter dest)
	{
		if (obj.GetType() != typeof(InventoryData))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(InventoryData), obj.GetType());
		}
		List<ItemSlot> slots = obj.Slots;
		if (slots != null)
		{
			foreach (ItemSlot current in slots)
			{
				// Each slot is its own field 1 entry, so the list is a repeated, non-packed field.
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				// The token marks the sub-message frame, and EndSubItem must receive it to close
				// the length-prefixed ItemSlot.
				SubItemToken token = ProtoWriter.StartSubItem(current, dest);
				InventorySerializer.Write(current, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		int currentUniqueID = obj.CurrentUniqueID;
		if (currentUniqueID != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(currentUniqueID, dest);
		}
		int gold = obj._gold;
		if (gold != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(gold, dest);
		}
	}
	private static InventoryData Read(InventoryData obj, ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber != 2)
				{
					if (fieldNumber != 3)
					{
						if (obj == null)
						{
							obj = new InventoryData();
							ProtoReader.NoteObject(obj, source);
						}
						source.SkipField();
					}
					else
					{
						if (obj == null)
						{
							obj = new InventoryData();
							ProtoReader.NoteObject(obj, source);
						}
						obj._gold = source.ReadInt32();
					}
				}
				else
				{
					if (obj == null)
					{
						obj = new InventoryData();
						ProtoReader.NoteObject(obj, source);
					}
					obj.CurrentUniqueID = source.ReadInt32();
				}
			}
			else
			{
				if (obj == null)
				{
					obj = new InventoryData();
					ProtoReader.NoteObject(obj, source);
				}
				// Slots are appended to the existing list; only when the object had none is a new
				// list built and assigned back. Example: Slots holding 3 items plus two incoming
				// entries gives 5 items in the same list.
				List<ItemSlot> slots = obj.Slots;
				List<ItemSlot> list = slots;
				if (slots == null)
				{
					slots = new List<ItemSlot>();
				}
				int slotsFieldNumber = source.FieldNumber;
				// The first header is already consumed; TryReadFieldHeader consumes the next one
				// only if it is field 1 again, so a run of consecutive slot entries is read in one
				// pass.
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Passing null makes Read create a fresh ItemSlot for every entry.
					ItemSlot item = InventorySerializer.Read((ItemSlot)null, source);
					ProtoReader.EndSubItem(token, source);
					slots.Add(item);
				}
				while (source.TryReadFieldHeader(slotsFieldNumber));
				list = ((list == slots) ? null : slots);
				if (list != null)
				{
					obj.Slots = list;
				}
			}
		}
		if (obj == null)
		{
			obj = new InventoryData();
			ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	protected override int GetKeyImpl(Type type)
	{
		// A type not in knownTypes gives -1.
		return Array.IndexOf<Type>(InventorySerializer.knownTypes, type);
	}
	protected override void Serialize(int key, object value, ProtoWriter dest)
	{
		switch (key)
		{
		case 0:
			InventorySerializer.Write((ItemSlot)value, dest);
			return;
		case 1:
			InventorySerializer.Write((InventoryData)value, dest);
			return;
		// An unrecognised key writes nothing.
		default:
			return;
		}
	}
	protected override object Deserialize(int key, object value, ProtoReader source)
	{
		switch (key)
		{
		case 0:
			return InventorySerializer.Read((ItemSlot)value, source);
		case 1:
			return InventorySerializer.Read((InventoryData)value, source);
		default:
			// An unrecognised key yields null.
			return null;
		}
	}
}
