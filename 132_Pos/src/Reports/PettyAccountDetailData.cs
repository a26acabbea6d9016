/*
 * ReportData for a petty account detail report, marked XmlSerializeIgnore. After the base report
 * fields it writes NetAmount and then the PettyAccountDetails object, and Read restores them in
 * that order. Neither constructor sets NetAmount, so it stays zero unless a caller assigns it.
 */
using System;

using Syrator.Foundation;

namespace Pos.Reports
{
	[XmlSerializeIgnore]
    public class PettyAccountDetailData : ReportData
    {
		#region Data Members

		public Decimal NetAmount
		{
			get;
			set;
		}

		public PettyAccountDetails Details
		{
			get;
			set;
		}

		#endregion

		#region ReportData Members

		public PettyAccountDetailData()
		{
			this.Details = new PettyAccountDetails();
		}

		public PettyAccountDetailData( PettyAccountDetails details )
		{
			this.Details = details;
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );

			// Read net amount
			this.NetAmount = reader.ReadDecimal();

			// Read details
			this.Details = reader.ReadObject< PettyAccountDetails >();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );

			// Write net amount
			writer.WriteDecimal( this.NetAmount );

			// Write details
			writer.WriteObject( this.Details );
		}

		#endregion
    }
}
