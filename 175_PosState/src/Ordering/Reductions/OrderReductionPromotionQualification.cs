using System.Collections.Generic;

namespace Pos.State.Ordering.Reductions
{
   /// <summary>
   /// Represnets the tead promotion qualification.
   /// </summary>
   public class OrderReductionPromotionQualification
   {
      /// <summary>
      /// Instantiates a new instance of the <see cref="OrderReductionPromotionQualification"/> class.
      /// </summary>
      /// <param name="qualification">The promotion qualification.</param>
      public OrderReductionPromotionQualification(Qualification qualification)
      {
         // The qualification is stored as given, with no null check. IsQualified starts false,
         // Total starts at zero and QualifyingItems starts empty, and each keeps that value until
         // it is set.
         Qualification = qualification;
      }

      /// <summary>
      /// Gets a value that indicates whether this promotion is qualified.
      /// </summary>
      public bool IsQualified { get; set; }

      /// <summary>
      /// Gets the <see cref="Qualification"/> entity.
      /// </summary>
      public Qualification Qualification { get; }

      /// <summary>
      /// Gets/sets the total qualification values that meets on this order.
      /// </summary>
      public decimal Total { get; set; }

      /// <summary>
      /// A dictionary of promotion items keyed by <see cref="Ordering.Order"/> items Ids, which are qualified in current promotion.
      /// </summary>
      public IDictionary<int, PromotionItem> QualifyingItems { get; } = new Dictionary<int, PromotionItem>();
   }
}
