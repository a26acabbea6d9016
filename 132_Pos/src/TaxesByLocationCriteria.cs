using System;

namespace Pos
{
	/// <summary>
	/// Report specific criteria.  Has been moved to the base so can be reused for any report which only uses And/Or ranges which allow orientation.
	/// </summary>
	[Serializable]
	public class TaxesByLocationCriteria : ReportCriteriaBase
    {
    }
}
