/*
 * Holds the id of the surcharge whose ledger accounts these are, with the Surcharge account type
 * passed to the base. Read and Write carry that id after the base account fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The ledger accounts of a surcharge.
	/// </summary>
	[DataContract]
	public class SurchargeGLExportAccount : GLExportAccount
	{
		int _surchargeId;

		[DataMember]
		public int SurchargeId
		{
			get { return _surchargeId; }
			set { SetProperty(ref _surchargeId, value); }
		}

		public SurchargeGLExportAccount() : base(GLExportAccountType.Surcharge)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_surchargeId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_surchargeId);
		}
	}
}
