/*
 * Holds a general-ledger export account for other amounts. The constructor fixes its account type
 * as OtherAccount, and the class adds one other-account kind, which is streamed after the base
 * fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A ledger account for other amounts (over/short, tips...).
	/// </summary>
	[DataContract]
	public class OtherAccountGLExportAccount : GLExportAccount
	{
		GLExportOtherAccountType _otherAccountType;

		[DataMember]
		public GLExportOtherAccountType OtherAccountType
		{
			get { return _otherAccountType; }
			set { SetProperty(ref _otherAccountType, value); }
		}

		/// <summary>
		/// The account type is fixed by this class and not supplied by callers.
		/// </summary>
		public OtherAccountGLExportAccount() : base(GLExportAccountType.OtherAccount)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The kind travels as a full Int32, matching the Write below.
			_otherAccountType = (GLExportOtherAccountType)reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32((int)_otherAccountType);
		}
	}
}
