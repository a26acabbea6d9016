/*
 * Sorts kitchen orders by sent time, earliest first, and places orders whose SentTime is
 * DateTime.MinValue after all the others.
 */
using System.Collections.Generic;
using System;
using Pos.State.Interfaces;

namespace Pos.State.Kitchen
{
    public class KitchenOrderSentTimeComparer : IComparer<IKitchenOrder>
    {
        public int Compare(IKitchenOrder order1, IKitchenOrder order2)
        {
            int compareResult = 0;
            // MinValue stands for an unsent order here: an unsent order1 against a sent order2
            // returns 1, so unsent orders go last, and two MinValue times fall through to 0.
            if (order1.SentTime == DateTime.MinValue && order2.SentTime != DateTime.MinValue)
            {
                compareResult = 1;
            }
            else if (order1.SentTime != DateTime.MinValue && order2.SentTime == DateTime.MinValue)
            {
                compareResult = -1;
            }
            else if (order1.SentTime < order2.SentTime)
            {
                compareResult = -1;
            }
            else if (order1.SentTime > order2.SentTime)
            {
                compareResult = 1;
            }

            return compareResult;
        }
    }
}
