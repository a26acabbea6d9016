using System.Collections.Generic;

namespace Pos.Register.Printing.Checkout
{
    /// <summary>
    /// The tips owed to (or by) one employee, one line per source, sorted by name.
    /// </summary>
    internal class OwedTip
    {
        internal string Name { get; }
        internal List<NameAndAmount> Details { get; }

        internal OwedTip(string name, List<NameAndAmount> details)
        {
            Name = name;
            Details = details;
        }
    }
}
