/*
 * A typed list of Table objects that adds no members of its own.
 */
using System.Collections.Generic;

namespace Pos.State
{
    public sealed class TableList : List<Table>
    {
    }
}
