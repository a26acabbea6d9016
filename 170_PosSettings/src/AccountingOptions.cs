/*
 * Holds the accounting settings of a location as flat flags plus five nested option objects, each
 * changed through SetProperty of the base class. It travels two ways: the DataMember properties
 * mark it for data-contract serialization, and the Read and Write overrides move the same fields
 * through a positional stream, base fields first, then these in a fixed order. The nested objects
 * go through ReadObject and WriteObject, so each one carries its own field layout inside this
 * one's.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Cash drawer, GL export, guest count, reporting and royalty rules of the location.
	/// </summary>
	[DataContract]
	public class AccountingOptions : OwnedSettingsObject
	{
		private bool _advancedCashManagement;
		private bool _allowCashDrawerReassignment;
		private bool _allowCashDrawerUnassignment;
		/// <summary>
		/// The nested options start as fresh instances, so a newly built object has sub-options
		/// before anything is read or set.
		/// </summary>
		private DrawerCheckoutOptions _drawerCheckout = new DrawerCheckoutOptions();
		/// <summary>
		/// Left at the enum default, which for DayOfWeek is Sunday (0), until it is set or read.
		/// </summary>
		private DayOfWeek _firstDayOfWeek;
		private GLExportOptions _gLExport = new GLExportOptions();
		private GuestCountOptions _guestCount = new GuestCountOptions();
		private ReportingOptions _reporting = new ReportingOptions();
		private RoyaltyOptions _royalty = new RoyaltyOptions();

		[DataMember]
		public bool AdvancedCashManagement
		{
			get { return _advancedCashManagement; }
			set { SetProperty(ref _advancedCashManagement, value); }
		}

		[DataMember]
		public bool AllowCashDrawerReassignment
		{
			get { return _allowCashDrawerReassignment; }
			set { SetProperty(ref _allowCashDrawerReassignment, value); }
		}

		[DataMember]
		public bool AllowCashDrawerUnassignment
		{
			get { return _allowCashDrawerUnassignment; }
			set { SetProperty(ref _allowCashDrawerUnassignment, value); }
		}

		[DataMember]
		public DrawerCheckoutOptions DrawerCheckout
		{
			get { return _drawerCheckout; }
			set { SetProperty(ref _drawerCheckout, value); }
		}

		[DataMember]
		public DayOfWeek FirstDayOfWeek
		{
			get { return _firstDayOfWeek; }
			set { SetProperty(ref _firstDayOfWeek, value); }
		}

		[DataMember]
		public GLExportOptions GLExport
		{
			get { return _gLExport; }
			set { SetProperty(ref _gLExport, value); }
		}

		[DataMember]
		public GuestCountOptions GuestCount
		{
			get { return _guestCount; }
			set { SetProperty(ref _guestCount, value); }
		}

		[DataMember]
		public ReportingOptions Reporting
		{
			get { return _reporting; }
			set { SetProperty(ref _reporting, value); }
		}

		[DataMember]
		public RoyaltyOptions Royalty
		{
			get { return _royalty; }
			set { SetProperty(ref _royalty, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_advancedCashManagement = reader.ReadBoolean();
			_allowCashDrawerReassignment = reader.ReadBoolean();
			_allowCashDrawerUnassignment = reader.ReadBoolean();
			// Replaces the instance made by the field initializer with whatever object the reader
			// builds.
			_drawerCheckout = reader.ReadObject<DrawerCheckoutOptions>();
			// Stored as a 32-bit integer and cast back without a range check: Monday goes out as 1
			// and comes back as Monday, while a stored 9 would give an undefined DayOfWeek value.
			_firstDayOfWeek = (DayOfWeek)reader.ReadInt32();
			_gLExport = reader.ReadObject<GLExportOptions>();
			_guestCount = reader.ReadObject<GuestCountOptions>();
			_reporting = reader.ReadObject<ReportingOptions>();
			_royalty = reader.ReadObject<RoyaltyOptions>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_advancedCashManagement);
			writer.WriteBoolean(_allowCashDrawerReassignment);
			writer.WriteBoolean(_allowCashDrawerUnassignment);
			writer.WriteObject(_drawerCheckout);
			writer.WriteInt32((int)_firstDayOfWeek);
			writer.WriteObject(_gLExport);
			writer.WriteObject(_guestCount);
			writer.WriteObject(_reporting);
			writer.WriteObject(_royalty);
		}
	}
}
