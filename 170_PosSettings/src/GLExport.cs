/*
 * Describes one general ledger export: a name, an export type, and one list of account entries for
 * each kind of record the export covers. Every list starts as an empty instance, and each setter
 * replaces a whole list through SetProperty. Read and Write append the discounts list, the name,
 * the remaining lists and finally the type after the keyed base object's data, and both must keep
 * that same sequence.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One general ledger export and the accounts of each kind of record.
	/// </summary>
	[DataContract]
	public class GLExport : KeyedSettingsObject
	{
		/// <summary>
		/// Field initializers give each list an empty instance, so a newly constructed export has
		/// no null lists before Read or a setter replaces them.
		/// </summary>
		private List<DiscountGLExportAccount> _discounts = new List<DiscountGLExportAccount>();
		private string _name;
		private List<OtherAccountGLExportAccount> _others = new List<OtherAccountGLExportAccount>();
		private List<PettyAccountGLExportAccount> _pettyAccounts = new List<PettyAccountGLExportAccount>();
		private List<PromotionGLExportAccount> _promotions = new List<PromotionGLExportAccount>();
		private List<RevenueCenterGLExportAccount> _revenueCenters = new List<RevenueCenterGLExportAccount>();
		private List<SurchargeGLExportAccount> _surcharges = new List<SurchargeGLExportAccount>();
		private List<TaxGLExportAccount> _taxes = new List<TaxGLExportAccount>();
		private List<TenderGLExportAccount> _tenders = new List<TenderGLExportAccount>();
		private List<TenderForECommerceGLExportAccount> _tendersForECommerce = new List<TenderForECommerceGLExportAccount>();
		private GLExportType _type;

		[DataMember]
		public List<DiscountGLExportAccount> Discounts
		{
			get { return _discounts; }
			// The setter replaces the list reference; adding to or removing from the list returned
			// by the getter changes that same list object in place and does not call the setter.
			set { SetProperty(ref _discounts, value); }
		}

		[DataMember]
		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value); }
		}

		[DataMember]
		public List<OtherAccountGLExportAccount> Others
		{
			get { return _others; }
			set { SetProperty(ref _others, value); }
		}

		[DataMember]
		public List<PettyAccountGLExportAccount> PettyAccounts
		{
			get { return _pettyAccounts; }
			set { SetProperty(ref _pettyAccounts, value); }
		}

		[DataMember]
		public List<PromotionGLExportAccount> Promotions
		{
			get { return _promotions; }
			set { SetProperty(ref _promotions, value); }
		}

		[DataMember]
		public List<RevenueCenterGLExportAccount> RevenueCenters
		{
			get { return _revenueCenters; }
			set { SetProperty(ref _revenueCenters, value); }
		}

		[DataMember]
		public List<SurchargeGLExportAccount> Surcharges
		{
			get { return _surcharges; }
			set { SetProperty(ref _surcharges, value); }
		}

		[DataMember]
		public List<TaxGLExportAccount> Taxes
		{
			get { return _taxes; }
			set { SetProperty(ref _taxes, value); }
		}

		[DataMember]
		public List<TenderGLExportAccount> Tenders
		{
			get { return _tenders; }
			set { SetProperty(ref _tenders, value); }
		}

		[DataMember]
		public List<TenderForECommerceGLExportAccount> TendersForECommerce
		{
			get { return _tendersForECommerce; }
			set { SetProperty(ref _tendersForECommerce, value); }
		}

		[DataMember]
		public GLExportType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Each list field is replaced by the object ReadObjectList returns rather than filled
			// in, so the initial empty lists matter only before the first Read.
			_discounts = reader.ReadObjectList<DiscountGLExportAccount>();
			_name = reader.ReadStringNull();
			_others = reader.ReadObjectList<OtherAccountGLExportAccount>();
			_pettyAccounts = reader.ReadObjectList<PettyAccountGLExportAccount>();
			_promotions = reader.ReadObjectList<PromotionGLExportAccount>();
			_revenueCenters = reader.ReadObjectList<RevenueCenterGLExportAccount>();
			_surcharges = reader.ReadObjectList<SurchargeGLExportAccount>();
			_taxes = reader.ReadObjectList<TaxGLExportAccount>();
			_tenders = reader.ReadObjectList<TenderGLExportAccount>();
			_tendersForECommerce = reader.ReadObjectList<TenderForECommerceGLExportAccount>();
			// The type is stored as a 32-bit integer; any int read back is cast to GLExportType,
			// even one with no named member, because C# enum casts do not check range.
			_type = (GLExportType)reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			// The sequence here is what Read depends on: the discounts list, then the name, then
			// the nine other lists, then the type. A new field has to be added at the same
			// position in both methods.
			writer.WriteObjectList(_discounts);
			writer.WriteStringNull(_name);
			writer.WriteObjectList(_others);
			writer.WriteObjectList(_pettyAccounts);
			writer.WriteObjectList(_promotions);
			writer.WriteObjectList(_revenueCenters);
			writer.WriteObjectList(_surcharges);
			writer.WriteObjectList(_taxes);
			writer.WriteObjectList(_tenders);
			writer.WriteObjectList(_tendersForECommerce);
			writer.WriteInt32((int)_type);
		}
	}
}
