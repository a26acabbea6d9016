/*
 * A report criteria type that adds nothing to ReportCriteriaBase except a public parameterless
 * constructor.
 */
#region Using directives

using System;

#endregion

namespace Pos
{
	[Serializable]
	public class LoyaltyMemberSalesCriteria : ReportCriteriaBase
	{
		#region Constructors (Public)

		public LoyaltyMemberSalesCriteria() { }

		#endregion
	}
}
