/*
 * Pairs a business date with a kitchen order and writes both to binary or named XML streams; the
 * list type writes a count and then each order in turn. Read must consume fields in the same order
 * Write produced them.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Utilities;
using System;

namespace Pos.State.Kitchen
{
	public class PersistedKitchenOrder : Pos.State.Interfaces.IPersistedKitchenOrder, ISerialize, IXmlSerialize
	{
		public DateTime BusinessDate
		{
			get;set;
		}

		public KitchenOrder KitchenOrder
		{
			get;set;
		}

		public PersistedKitchenOrder()
		{
		}

		/// <summary>
		/// Newtonsoft.Json calls this constructor on deserialization, matching its parameters to
		/// JSON properties by name.
		/// </summary>
		[JsonConstructor]
		public PersistedKitchenOrder(DateTime businessDate, KitchenOrder kitchenOrder)
		{
			BusinessDate = businessDate;
			KitchenOrder = kitchenOrder;
		}

		/// <summary>
		/// Field order must match Write(IWriter): the date is read first, then the order.
		/// </summary>
		public void Read(IReader reader)
		{
			BusinessDate = reader.ReadDateTime();
			KitchenOrder = reader.ReadObject<KitchenOrder>();
		}

		public void Read(IXmlReader reader)
		{
			BusinessDate = reader.ReadDateTime(nameof(BusinessDate), BusinessDate);
			KitchenOrder = reader.ReadObject<KitchenOrder>(nameof(KitchenOrder), KitchenOrder);
		}

		public void Write(IWriter writer)
		{
			writer.WriteDateTime(BusinessDate);
			writer.WriteObject(KitchenOrder);
		}

		public void Write(IXmlWriter writer)
		{
			writer.WriteDateTime(nameof(BusinessDate), BusinessDate);
			writer.WriteObject(nameof(KitchenOrder), KitchenOrder);
		}
	}

	public class PersistedKitchenOrders : System.Collections.Generic.List<PersistedKitchenOrder>, ISerialize, IXmlSerialize
	{
		public void Read(IReader reader)
		{
			// The stored count becomes Capacity and bounds the loop, so a stored 3 reads three
			// orders.
			Capacity = reader.ReadInt32();
			for (int i = 0; i < Capacity; i++)
			{
				Add(reader.ReadObject<PersistedKitchenOrder>());
			}
		}

		public void Read(IXmlReader reader)
		{
			reader.ReadObjectListItems(nameof(PersistedKitchenOrder), this);
		}

		public void Write(IWriter writer)
		{
			// The count goes first so Read(IReader) knows how many orders follow.
			writer.WriteInt32(Count);
			foreach (PersistedKitchenOrder order in this)
			{
				writer.WriteObject(order);
			}
		}

		public void Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems(nameof(PersistedKitchenOrder), this);
		}
	}

}
