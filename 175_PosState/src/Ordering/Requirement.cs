/*
 * A requirement over a set of item ids that is met once the qualified amount reaches the required
 * amount.
 */
using System.Collections.Generic;
using Syrator;

namespace Pos.State.Ordering
{
    public class Requirement
    {
        public IdList ItemIds { get; set; }

        public QualificationType Type { get; set; }

        public decimal RequiredAmount { get; set; }

        public decimal QualifiedAmount { get; set; }        

        public bool IsSatisfied()
        {
            // Equality counts: 10 qualified against 10 required is satisfied.
            return QualifiedAmount >= RequiredAmount;
        }                
    }

    public sealed class Requirements : List<Requirement>
    {
        public Requirements()
        {
        }
    }
}
