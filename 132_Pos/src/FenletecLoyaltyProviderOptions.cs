/*
 * Holds the Fenletec loyalty settings and copies them to a binary stream, where each value is
 * found only by its position, and to XML, where each value is looked up by name. The binary Read
 * and Write must therefore visit the fields in the same sequence. Most XML reads fall back to the
 * property's current value when the element is absent.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
    /// <summary>
    /// Fenletec loyalty settings. The binary field order here is not alphabetical (BaseUrl2 comes
    /// before CreateCheckInOnOrderClose) and must stay as written.
    /// </summary>
    [Serializable]
	public class FenletecLoyaltyProviderOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
	{
        public string BaseUrl1 { get; set; }
        /// <summary>
        /// Still written and read in both formats despite being obsolete; dropping it from the
        /// binary pair would shift DiscountId, LocationKey and Timeout onto the wrong bytes for
        /// data already written with it.
        /// </summary>
        [Obsolete]
		public bool CreateCheckInOnOrderClose { get; set; }
        public string BaseUrl2 { get; set; }
        public int DiscountId { get; set; }
        public string LocationKey { get; set; }
        public int? Timeout { get; set; }

		void ISerialize.Read (IReader reader)
		{
			this.BaseUrl1 = reader.ReadString ();
			this.BaseUrl2 = reader.ReadString ();
			this.CreateCheckInOnOrderClose = reader.ReadBoolean ();
			this.DiscountId = reader.ReadInt32 ();
			this.LocationKey = reader.ReadString ();
            // Pairs with WriteInt32Null below, so a null Timeout comes back as null rather than as
            // a number.
            this.Timeout = reader.ReadInt32Null();
		}

		void ISerialize.Write (IWriter writer)
		{
			writer.WriteString (this.BaseUrl1);
			writer.WriteString (this.BaseUrl2);
			writer.WriteBoolean (this.CreateCheckInOnOrderClose);
			writer.WriteInt32 (this.DiscountId);
			writer.WriteString (this.LocationKey);
            writer.WriteInt32Null(this.Timeout);
		}

		void IXmlSerialize.Read (IXmlReader reader)
		{
			this.BaseUrl1 = reader.ReadString ("BaseUrl1", this.BaseUrl1);
			this.BaseUrl2 = reader.ReadString ("BaseUrl2", this.BaseUrl2);
			this.CreateCheckInOnOrderClose = reader.ReadBoolean ("CreateCheckInOnOrderClose", this.CreateCheckInOnOrderClose);
			this.DiscountId = reader.ReadInt32 ("DiscountId", this.DiscountId);
			this.LocationKey = reader.ReadString ("LocationKey", this.LocationKey);
            // Unlike the reads above, this passes 8 instead of the current value, so a missing
            // Timeout element yields 8 whatever the property held before.
            this.Timeout = reader.ReadInt32Null("Timeout", 8);
        }

		void IXmlSerialize.Write (IXmlWriter writer)
		{
			writer.WriteString ("BaseUrl1", this.BaseUrl1);
			writer.WriteString ("BaseUrl2", this.BaseUrl2);
			writer.WriteBoolean ("CreateCheckInOnOrderClose", this.CreateCheckInOnOrderClose);
			writer.WriteInt32 ("DiscountId", this.DiscountId);
			writer.WriteString ("LocationKey", this.LocationKey);
            writer.WriteInt32Null("Timeout", this.Timeout);
        }
	}
}
