/*
 * Report data whose only payload beyond the base ReportData fields is one
 * LoyaltyVisitsByEmployeeDetails object, which is written and read as a whole after the base
 * fields.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
	public class LoyaltyVisitsByEmployeeData : ReportData
	{
		public LoyaltyVisitsByEmployeeDetails EmployeeDetails { get; set; }

		public LoyaltyVisitsByEmployeeData()
		{
			EmployeeDetails = new LoyaltyVisitsByEmployeeDetails();
		}

		public LoyaltyVisitsByEmployeeData( LoyaltyVisitsByEmployeeDetails details )
		{
			EmployeeDetails = details;
		}

		protected override void Read( IReader reader )
		{
			base.Read( reader );

			EmployeeDetails = reader.ReadObject<LoyaltyVisitsByEmployeeDetails>();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );

			writer.WriteObject( EmployeeDetails );
		}
	}
}
