/*
 * Holds the general-ledger export account tied to one petty account. The constructor fixes the
 * account type as PettyAccount, and the petty account id is streamed after the base fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The ledger accounts of a petty account.
	/// </summary>
	[DataContract]
	public class PettyAccountGLExportAccount : GLExportAccount
	{
		/// <summary>
		/// The id is not nullable, so a new instance writes 0 until the id is set.
		/// </summary>
		int _pettyAccountId;

		[DataMember]
		public int PettyAccountId
		{
			get { return _pettyAccountId; }
			set { SetProperty(ref _pettyAccountId, value); }
		}

		public PettyAccountGLExportAccount() : base(GLExportAccountType.PettyAccount)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Read as a full Int32, matching the Write below.
			_pettyAccountId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_pettyAccountId);
		}
	}
}
