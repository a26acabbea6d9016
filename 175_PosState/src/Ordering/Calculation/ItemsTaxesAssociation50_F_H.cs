/*
 * Value pair linking one set of compound tax ids to the items that carry exactly that set.
 */
using System.Collections.Generic;

namespace Pos.State.Ordering.Calculation
{
	internal struct ItemsTaxesAssociation50_F_H
	{
		public IEnumerable<int> CompoundTaxIds
		{
			get;
			set;
		}

		public TaxableItemCollection Items
		{
			get;
			set;
		}
	}
}
