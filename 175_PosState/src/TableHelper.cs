/*
 * Table utilities: counting the unclosed orders of the party seated at a table, and ordering
 * tables for display by the number in their name.
 */
using System.Collections.Generic;
using System.Linq;

using Pos.State.Exceptions;

namespace Pos.State
{
    public static class TableHelper
    {
        public static int GetOpenOrderCount(IState state, int tableId)
        {
            var openOrderCount = 0;
            var tableState = state.GetTableState(tableId);
            // Any table that is not seated reports zero orders.
            if (tableState.Status != TableStatus.Seated)
                return openOrderCount;

            Party party = state.Parties.GetById(tableState.PartyId);
            // A seated table whose party id is not found is treated as an error rather than as
            // zero.
            if (party == null)
                throw new InvalidPartyException();
            
            foreach (Order order in party.Orders.Values)
            {
                if (!order.Closed)
                    openOrderCount++;
            }

            return openOrderCount;
        }

        public static TableList SortTables(IEnumerable<Table> tables)
        {
            var temp     = new List<TableData>();
            var returnme = new TableList();

            foreach (var table in tables)
            {
                var t = new TableData();
                var n = 0;
                var s = int.TryParse(table.Name, out n);
                // Names that do not parse, or that parse to 0, get int.MaxValue and sort after
                // numbered tables; ties are broken by name. For example, "10", "2", "Bar" come out
                // as 2, 10, Bar, whereas a plain string sort would put "10" before "2". A name
                // like "-1" parses and sorts first.
                t.Number = n == 0 ? int.MaxValue : n;
                t.Table = table;
                temp.Add(t);
            }

            foreach (var table in from t in temp orderby t.Number, t.Table.Name select t.Table)
            {
                returnme.Add(table);
            }

            return returnme;
        }

        private class TableData
        {
            public int Number { get; set; }
            public Table Table { get; set; }
        }
    }
}
