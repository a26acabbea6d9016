/*
 * Defines card-number ranges, each bounded by Bottom and Top, plus a list type that serializes a
 * collection of them. Each range writes its three fields in alphabetical order in both binary and
 * XML. The list writes a count and then each range. On read it sizes itself from that count before
 * adding the ranges. In XML the list writes repeated GivexCardNumberRange elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Remember: Despite the below methods, keep property declarations in the order that they are displayed in Pinpoint.
    ///     i.e. alphebetical
    /// </summary>
    [Serializable]
    public class GivexCardNumberRange : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Properties

        public decimal Bottom { get; set; }
		public int Id { get; set; }
		public decimal Top { get; set; }

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Positional read that mirrors Write: Bottom, Id, Top.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Bottom = reader.ReadDecimal();
			Id = reader.ReadInt32();
			Top = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDecimal(Bottom);
			writer.WriteInt32(Id);
			writer.WriteDecimal(Top);
		}

		#endregion

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			Bottom = reader.ReadDecimal("Bottom", Bottom);
			Id = reader.ReadInt32("Id", Id);
			Top = reader.ReadDecimal("Top", Top);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteDecimal("Bottom", Bottom);
			writer.WriteInt32("Id", Id);
			writer.WriteDecimal("Top", Top);
		}

		#endregion
	}

	[Serializable]
    public class GivexCardNumberRanges : List<GivexCardNumberRange>, ISerialize, IXmlSerialize
	{
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
		{
			// The count comes from the prefix that Write emits. Setting Capacity from it stops the
			// list regrowing as ranges are added. A count of zero leaves the list empty.
			int count = reader.ReadInt32();
			this.Capacity = count;
			for(int index = 0; index < count; index++)
			{
				this.Add(reader.ReadObject<GivexCardNumberRange>());
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);
			foreach(GivexCardNumberRange obj in this)
			{
				writer.WriteObject(obj);
			}
		}

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems("GivexCardNumberRange", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("GivexCardNumberRange", this);
		}

        #endregion
    }
}
