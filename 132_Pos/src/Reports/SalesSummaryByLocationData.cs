/*
 * Carries a sales summary by location: a list of per-location details plus four lists of custom
 * field info for discounts, promotions, tenders and tills. In binary form it writes the base
 * report fields and then five count-prefixed lists in a fixed order: details, discounts,
 * promotions, tenders, tills. Read consumes them in that same order, so any new list must be added
 * at the same position in both methods.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Reports
{
	/// <summary>
	/// SalesSummaryByLocationData serializable class
	/// </summary>
	public sealed class SalesSummaryByLocationData : ReportData
	{
		/// <summary>
		/// Gets or sets the details.
		/// </summary>
		/// <value>
		/// The details.
		/// </value>
		public List<SalesSummaryByLocationDetail> Details { get; set; }
        /// <summary>
        /// These four lists share one item type, so only their position in the stream tells them
        /// apart.
        /// </summary>
        public List<SalesSummaryByLocationCustomFieldInfo> DiscountInfo { get; set; }
        public List<SalesSummaryByLocationCustomFieldInfo> PromotionInfo { get; set; }
        public List<SalesSummaryByLocationCustomFieldInfo> TenderInfo { get; set; }
        public List<SalesSummaryByLocationCustomFieldInfo> TillInfo { get; set; }

        /// <summary>
		/// Default construction
		/// </summary>
		public SalesSummaryByLocationData()
		{
			this.Details = new List<SalesSummaryByLocationDetail>();
            this.DiscountInfo = new List<SalesSummaryByLocationCustomFieldInfo>();
            this.PromotionInfo = new List<SalesSummaryByLocationCustomFieldInfo>();
            this.TenderInfo = new List<SalesSummaryByLocationCustomFieldInfo>();
            this.TillInfo = new List<SalesSummaryByLocationCustomFieldInfo>();
        }

		/// <summary>
		/// Chains to the parameterless constructor so the four info lists start empty, then
		/// replaces Details with the caller's list.
		/// </summary>
		public SalesSummaryByLocationData(List<SalesSummaryByLocationDetail> details) : this()
		{
			Details = details;
		}

		/// <summary>
		/// Called when [read].
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Details are added to the existing list rather than to a newly created one, so the
			// list set by the constructor receives the items that are read.
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				SalesSummaryByLocationDetail item = reader.ReadObject<SalesSummaryByLocationDetail>();
				this.Details.Add(item);
			}
		    int discountCount = reader.ReadInt32();
		    // Unlike Details, each info list is recreated at the size of its stream count, and a
		    // count of 0 gives an empty list.
		    this.DiscountInfo = new List<SalesSummaryByLocationCustomFieldInfo>(discountCount);
		    for (int i = 0; i < discountCount; i++)
		    {
                SalesSummaryByLocationCustomFieldInfo item = reader.ReadObject<SalesSummaryByLocationCustomFieldInfo>();
                this.DiscountInfo.Add(item);
            }
            int promotionCount = reader.ReadInt32();
            this.PromotionInfo = new List<SalesSummaryByLocationCustomFieldInfo>(promotionCount);
            for (int i = 0; i < promotionCount; i++)
            {
                SalesSummaryByLocationCustomFieldInfo item = reader.ReadObject<SalesSummaryByLocationCustomFieldInfo>();
                this.PromotionInfo.Add(item);
            }
            // Tender info comes after promotion info and before till info, mirroring the order in
            // Write.
            int tenderCount = reader.ReadInt32();
            this.TenderInfo = new List<SalesSummaryByLocationCustomFieldInfo>(tenderCount);
            for (int i = 0; i < tenderCount; i++)
            {
                SalesSummaryByLocationCustomFieldInfo item = reader.ReadObject<SalesSummaryByLocationCustomFieldInfo>();
                this.TenderInfo.Add(item);
            }
            int tillCount = reader.ReadInt32();
            this.TillInfo = new List<SalesSummaryByLocationCustomFieldInfo>(tillCount);
            for (int i = 0; i < tillCount; i++)
            {
                SalesSummaryByLocationCustomFieldInfo item = reader.ReadObject<SalesSummaryByLocationCustomFieldInfo>();
                this.TillInfo.Add(item);
            }


        }

		/// <summary>
		/// Called when [write].
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			// Each list is written as its count followed by its items. For example, two details
			// and no discounts write 2, then two detail records, then 0 with nothing after it.
			writer.WriteInt32(Details.Count);
			foreach (SalesSummaryByLocationDetail detail in Details)
			{
				writer.WriteObject(detail);
			}
            writer.WriteInt32(this.DiscountInfo.Count);
            foreach (SalesSummaryByLocationCustomFieldInfo item in this.DiscountInfo)
            {
                writer.WriteObject(item);
            }
            writer.WriteInt32(this.PromotionInfo.Count);
            foreach (SalesSummaryByLocationCustomFieldInfo item in this.PromotionInfo)
            {
                writer.WriteObject(item);
            }
            writer.WriteInt32(this.TenderInfo.Count);
            foreach (SalesSummaryByLocationCustomFieldInfo item in this.TenderInfo)
            {
                writer.WriteObject(item);
            }
            // Till info is last and Read stops after reading it, so any later field must be
            // appended at the end in both methods.
            writer.WriteInt32(this.TillInfo.Count);
            foreach (SalesSummaryByLocationCustomFieldInfo item in this.TillInfo)
            {
                writer.WriteObject(item);
            }
        }
	}
}
