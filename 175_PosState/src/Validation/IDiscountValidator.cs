/*
 * Validates a discount at a given time against a list of order item ids.
 */
using System;

namespace Pos.State.Validation
{
    public interface IDiscountValidator
    {
        void Validate(DateTime discountTime, IdList orderItemIds);
    }
}
