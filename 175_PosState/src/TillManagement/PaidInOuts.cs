/*
 * Keeps a list of paid-in and paid-out entries and looks them up by transaction number. In binary
 * form each entry is preceded by a one-byte type tag; in XML form entries are written and read
 * through type-name maps.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.State.TillManagement 
{
	/// <summary>Limited list of PaidInOut items</summary>
	public class PaidInOuts : List<PaidInOut>, ISerialize, IXmlSerialize
	{
		#region Methods

		public PaidInOut GetByNumber(int transactionNumber)
		{
			// SingleOrDefault returns null when no entry has the number and throws if two or more
			// entries share it.
			return this.Where(i => i.Number == transactionNumber).SingleOrDefault();
		}

		/// <summary>
		/// Returns the position of the first entry with the given number, or -1 when none matches.
		/// </summary>
		private int IndexOf(int transactionNumber)
		{
			for(int i = 0; i < Count; i++)
			{
				if(this[i].Number == transactionNumber)
				{
					return i;
				}
			}

			return -1;
		}

		#endregion

		#region ISerialize Implementation

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			Capacity = count;

			for(int i = 0; i < count; i++)
			{
				PaidInOut item;
				byte type = reader.ReadByte();

				// Tag 0 means PaidIn and tag 1 means PaidOut, mirroring Write; any other tag stops
				// the read with an exception.
				if(type == 0)
				{
					item = reader.ReadObject<PaidIn>();
				}
				else if(type == 1)
				{
					item = reader.ReadObject<PaidOut>();
				}
				else
				{
					throw new InvalidDerivedTypeException();
				}

				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach(PaidInOut item in this)
			{
				if(item is PaidIn)
				{
					writer.WriteByte(0);
				}
				else if(item is PaidOut)
				{
					writer.WriteByte(1);
				}
				else
				{
					throw new InvalidDerivedTypeException();
				}

				writer.WriteObject(item);
			}
		}

		#endregion

		#region IXmlSerialize Implementation

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectTypedListItems<PaidInOut>(nameof(PaidInOut), PaidInOut.XmlNameTypeMap, this, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectTypedListItems<PaidInOut>(nameof(PaidInOut), PaidInOut.XmlTypeNameMap, this);
		}

		#endregion
	}
}
