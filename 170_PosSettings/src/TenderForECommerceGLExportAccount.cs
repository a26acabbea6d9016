using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The ledger accounts of a tender used for online orders.
	/// </summary>
	[DataContract]
	public class TenderForECommerceGLExportAccount : TenderGLExportAccount
	{
		public TenderForECommerceGLExportAccount() : base(GLExportAccountType.TenderForECommerce)
		{
		}
	}
}
