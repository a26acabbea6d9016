/*
 * Holds pairs of original and new integer ids, with one pair type per kind of order item
 * (discount, donation, entry, payment, promotion, surcharge) and one serializable list type per
 * kind. Each pair type inherits its two ids and all four serialization methods from
 * CombineOrderDetail, so the subclasses differ only in type and constructor parameter names. In
 * binary, each list writes its item count and then each item, and reads back the same
 * count-prefixed sequence. In XML, each list hands itself to the reader or writer with a per-kind
 * item element name.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Events.Data
{
    /// <summary>
    /// Base pair of ids. In binary the layout is OriginalId followed by NewId, and Read must keep
    /// that order to decode what Write produced.
    /// </summary>
    public class CombineOrderDetail : ISerialize, IXmlSerialize
    {
        public int OriginalId { get; set; }
        public int NewId { get; set; }

        /// <summary>
        /// Leaves both ids at zero until a Read fills them in.
        /// </summary>
        public CombineOrderDetail() { }
        public CombineOrderDetail(int originalId, int newId)
        {
            OriginalId = originalId;
            NewId = newId;
        }

        void ISerialize.Read(IReader reader)
        {
            OriginalId = reader.ReadInt32();
            NewId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(OriginalId);
            writer.WriteInt32(NewId);
        }

        /// <summary>
        /// Each XML read passes the current property value as the fallback, so an element missing
        /// from the input leaves that id unchanged, which is zero on a new instance.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            OriginalId = reader.ReadInt32("OriginalId", OriginalId);
            NewId = reader.ReadInt32("NewId", NewId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("OriginalId", OriginalId);
            writer.WriteInt32("NewId", NewId);
        }
    }

    /// <summary>
    /// Adds nothing to the base except its type, which lets the discount list below read and write
    /// items as this exact type.
    /// </summary>
    public class CombineOrderDiscountDetail : CombineOrderDetail
    {
        public CombineOrderDiscountDetail() { }
        public CombineOrderDiscountDetail(int originalOrderDiscountId, int newOrderDiscountId)
            : base(originalOrderDiscountId, newOrderDiscountId)
        {
        }
    }

    /// <summary>
    /// Count-prefixed list of discount id pairs. For example, two pairs are written as the count 2,
    /// then the first pair's OriginalId and NewId, then the second pair's.
    /// </summary>
    public sealed class CombineOrderDiscountDetails : List<CombineOrderDiscountDetail>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // The count comes first because it is the only thing that tells the loop how many
            // items follow.
            int count = reader.ReadInt32();

            // Presizes the list for the known count. List<T> throws here for a negative count or
            // for one below the current Count, and items are appended, never replaced, so Read is
            // meant for a fresh, empty list.
            Capacity = count;
            for (int index = 0; index < count; index++)
            {
                CombineOrderDiscountDetail item = reader.ReadObject<CombineOrderDiscountDetail>();
                Add(item);
            }
        }

        /// <summary>
        /// Count is written before the items so Read can size the list and loop; an empty list
        /// writes just a zero.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CombineOrderDiscountDetail item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The item element name must match the one used in Write, or the items written will
            // not be found on read.
            reader.ReadObjectListItems("CombineOrderDiscountDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("CombineOrderDiscountDetail", this);
        }
    }

    /// <summary>
    /// Donation kind of the pair; both ids come straight from the base class.
    /// </summary>
    public class CombineOrderDonationDetail : CombineOrderDetail
    {
        public CombineOrderDonationDetail() { }
        public CombineOrderDonationDetail(int originalOrderDontationId, int newOrderDonationId)
            : base(originalOrderDontationId, newOrderDonationId)
        {
        }
    }

    /// <summary>
    /// Same count-prefixed binary layout as the discount list, with items created as
    /// CombineOrderDonationDetail.
    /// </summary>
    public class CombineOrderDonationDetails : List<CombineOrderDonationDetail>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            Capacity = count;
            for (int index = 0; index < count; index++)
            {
                CombineOrderDonationDetail item = reader.ReadObject<CombineOrderDonationDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CombineOrderDonationDetail item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("CombineOrderDonationDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("CombineOrderDonationDetail", this);
        }
    }

    /// <summary>
    /// Pairs an original order entry id with its new one.
    /// </summary>
    public class CombineOrderEntryDetail : CombineOrderDetail
    {
        public CombineOrderEntryDetail() { }
        public CombineOrderEntryDetail(int originalOrderEntryId, int newOrderEntryId)
            : base(originalOrderEntryId, newOrderEntryId)
        {
        }
    }

    /// <summary>
    /// Same layout as the other lists; its XML item element is named CombineOrderEntryDetail.
    /// </summary>
    public sealed class CombineOrderEntryDetails : List<CombineOrderEntryDetail>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            Capacity = count;
            for (int index = 0; index < count; index++)
            {
                CombineOrderEntryDetail item = reader.ReadObject<CombineOrderEntryDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CombineOrderEntryDetail item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("CombineOrderEntryDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("CombineOrderEntryDetail", this);
        }
    }

    /// <summary>
    /// Payment kind of the pair, with no members of its own.
    /// </summary>
    public class CombineOrderPaymentDetail : CombineOrderDetail
    {
        public CombineOrderPaymentDetail() { }
        public CombineOrderPaymentDetail(int originalOrderPaymentId, int newOrderPaymentId)
            : base(originalOrderPaymentId, newOrderPaymentId)
        {
        }
    }

    /// <summary>
    /// Binary and XML handling mirror the discount list, with payment pair items.
    /// </summary>
    public sealed class CombineOrderPaymentDetails : List<CombineOrderPaymentDetail>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            Capacity = count;
            for (int index = 0; index < count; index++)
            {
                CombineOrderPaymentDetail item = reader.ReadObject<CombineOrderPaymentDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CombineOrderPaymentDetail item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("CombineOrderPaymentDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("CombineOrderPaymentDetail", this);
        }
    }

    /// <summary>
    /// Promotion kind of the pair, with no members of its own.
    /// </summary>
    public class CombineOrderPromotionDetail : CombineOrderDetail
    {
        public CombineOrderPromotionDetail() { }
        public CombineOrderPromotionDetail(int originalOrderPromotionId, int newOrderPromotionId)
            : base(originalOrderPromotionId, newOrderPromotionId)
        {
        }
    }

    /// <summary>
    /// Same count-then-items layout; a zero count reads and writes no items.
    /// </summary>
    public sealed class CombineOrderPromotionDetails : List<CombineOrderPromotionDetail>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            Capacity = count;
            for (int index = 0; index < count; index++)
            {
                CombineOrderPromotionDetail item = reader.ReadObject<CombineOrderPromotionDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CombineOrderPromotionDetail item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("CombineOrderPromotionDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("CombineOrderPromotionDetail", this);
        }
    }

    /// <summary>
    /// Surcharge kind of the pair, with no members of its own.
    /// </summary>
    public class CombineOrderSurchargeDetail : CombineOrderDetail
    {
        public CombineOrderSurchargeDetail() { }
        public CombineOrderSurchargeDetail(int originalOrderSurchargeId, int newOrderSurchargeId)
            : base(originalOrderSurchargeId, newOrderSurchargeId)
        {
        }
    }

    public class CombineOrderSurchargeDetails : List<CombineOrderSurchargeDetail>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            Capacity = count;
            // Items are read in the order they were written, so for a count of 3 the list
            // positions 0, 1 and 2 survive a round trip.
            for (int index = 0; index < count; index++)
            {
                CombineOrderSurchargeDetail item = reader.ReadObject<CombineOrderSurchargeDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CombineOrderSurchargeDetail item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("CombineOrderSurchargeDetail", this);
        }

        /// <summary>
        /// Uses the same element name as XML Read; renaming it on only one side breaks round trips.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("CombineOrderSurchargeDetail", this);
        }
    }
}
