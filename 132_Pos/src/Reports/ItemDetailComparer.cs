/*
 * Orders ItemDetail records by revenue center name, then item name, then price, for any API that
 * accepts an IComparer<ItemDetail>.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [SerializeIgnoreAttribute]
    public class ItemDetailComparer : IComparer<ItemDetail>
    {
        public int Compare(ItemDetail detail1, ItemDetail detail2)
        {
            if (detail1.RevenueCenterName != detail2.RevenueCenterName)
            {
                return detail1.RevenueCenterName.CompareTo(detail2.RevenueCenterName);
            }

            // Later keys matter only on a tie. For example, the same center and name with prices
            // 2.50 and 3.00 yields a negative result.
            if (detail1.Name != detail2.Name)
            {
                return detail1.Name.CompareTo(detail2.Name);
            }
            else
            {
                return detail1.Price.CompareTo(detail2.Price);
            }
        }
    }
}
