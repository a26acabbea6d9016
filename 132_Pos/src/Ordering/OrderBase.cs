/*
 * Base for order types that carry a 64-bit Id and format it through OrderIdHelper using group
 * settings.
 */
using System;
using Pos.Groups;

namespace Pos.Ordering
{
    [Serializable]
    public abstract class OrderBase
    {
        public long Id { get; set; }

        public string GetIdFormatted(GroupClientSettings groupClientSettings)
        {
            return OrderIdHelper.ToString(Id, groupClientSettings);
        }
    }
}
