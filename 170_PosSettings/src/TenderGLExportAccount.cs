/*
 * Adds a tender ID to a ledger export account and streams it after the base fields. The public
 * constructor fixes the type to Tender, while the protected one lets a subclass choose its own
 * account type and still keep the tender ID.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The ledger accounts of a tender.
	/// </summary>
	[DataContract]
	public class TenderGLExportAccount : GLExportAccount
	{
		int _tenderId;

		[DataMember]
		public int TenderId
		{
			get { return _tenderId; }
			set { SetProperty(ref _tenderId, value); }
		}

		public TenderGLExportAccount() : base(GLExportAccountType.Tender)
		{
		}

		protected TenderGLExportAccount(GLExportAccountType type) : base(type)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_tenderId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_tenderId);
		}
	}
}
