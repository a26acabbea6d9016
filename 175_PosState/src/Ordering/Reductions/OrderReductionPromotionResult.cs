using System.Collections.Generic;

namespace Pos.State.Ordering.Reductions
{
   /// <summary>
   /// Represents the result of <see cref="OrderReductionPromotionCalculator.ApplyPromotion"/> method.
   /// </summary>
   public class OrderReductionPromotionResult
   {
      /// <summary>
      /// Indicates whether the promotion can be applied on the order.
      /// </summary>
      public bool CanApplyPromotion { get; set; }

      /// <summary>
      /// A set of order item IDs that can be eligible for the promition for item discount.
      /// </summary>
      public HashSet<int> EligibleOrderItemIds { get; } = new HashSet<int>();

      /// <summary>
      /// A set of order item IDs that was qualified for the promotion.
      /// </summary>
      public HashSet<int> QualifiedOrderItemIds { get; } = new HashSet<int>();
   }
}
