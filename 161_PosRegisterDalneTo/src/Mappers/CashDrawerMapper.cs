/*
 * Converts one cash drawer state entry into the outgoing CashDrawer model: the dictionary key
 * becomes Id, cash in drawer is copied, and a default till number becomes null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Par.DalneTo.Models.Version1;
using Pos.State;

namespace Pos.Register.DalneTo.Mappers
{
    using CashDrawer = Par.DalneTo.Models.Version1.CashDrawer;
    internal static class CashDrawerMapper
    {
        public static CashDrawer MapCashDrawer(KeyValuePair<int, CashDrawerState> stateCashDrawer) =>
            new CashDrawer
            {
                CashInDrawer = stateCashDrawer.Value.CashInDrawer,
                Id = stateCashDrawer.Key,
                TillNumber = MappingUtilities.ResolveNullable(stateCashDrawer.Value.TillNumber)
            };
    }
}
