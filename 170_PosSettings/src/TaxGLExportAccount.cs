/*
 * Adds a tax ID to a ledger export account, fixes the account type to Tax through the base
 * constructor, and streams the ID after the base account fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The ledger accounts of a tax.
	/// </summary>
	[DataContract]
	public class TaxGLExportAccount : GLExportAccount
	{
		int _taxId;

		[DataMember]
		public int TaxId
		{
			get { return _taxId; }
			set { SetProperty(ref _taxId, value); }
		}

		public TaxGLExportAccount() : base(GLExportAccountType.Tax)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Must stay after base.Read, because Write puts the ID after the base fields.
			_taxId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_taxId);
		}
	}
}
