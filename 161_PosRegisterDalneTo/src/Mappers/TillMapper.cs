/*
 * Turns one register till, given as its dictionary entry, into the data feed's version-one till,
 * including its paid-in and paid-out records as transaction audits. Nullable fields go through
 * ResolveNullable and times through ConvertDateTime from the shared mapping utilities. The petty
 * account type enum becomes a string. Only the entry's Value is read; the dictionary key is
 * ignored.
 */
using System.Collections.Generic;
using Pos.State;
using Pos.State.TillManagement;
using STATE = Pos.State;
using VERSION1 = Par.DalneTo.Models.Version1;

namespace Pos.Register.DalneTo.Mappers
{
    internal static class TillMapper
    {
        /// <summary>
        /// Takes the key-value pair so it fits a mapping over the register's till dictionary, but
        /// the key plays no part in the result.
        /// </summary>
        public static VERSION1.Till MapTill(
            KeyValuePair<int, STATE.Till> stateTill)
        {
            return new VERSION1.Till
            {
                AssignedTime = MappingUtilities.ConvertDateTime(stateTill.Value.AssignedTime),
                CashDrawerId = MappingUtilities.ResolveNullable(
                    stateTill.Value.CashDrawerId),
                CashTenderId = MappingUtilities.ResolveNullable(
                    stateTill.Value.CashTenderId),
                CheckoutRequestedByEmployeeId = MappingUtilities.ResolveNullable(
                    stateTill.Value.CheckoutRequestedByEmployeeId),
                CheckoutTime = MappingUtilities.ResolveNullable(stateTill.Value.CheckoutTime),
                DeclaredCash = stateTill.Value.DeclaredCash,
                IsCheckedOut = stateTill.Value.CheckedOut,
                IsPublic = stateTill.Value.IsPublic,
                IsVirtual = !stateTill.Value.IsAssignedToCashDrawer,
                LastCashDrawerId = MappingUtilities.ResolveNullable(
                    stateTill.Value.MostRecentCashDrawerId),
                NoSaleCount = stateTill.Value.NoSaleCount,
                Number = stateTill.Value.Number,
                OverShort = stateTill.Value.OverShort,
                OwnerEmployeeId = MappingUtilities.ResolveNullable(stateTill.Value.OwnerEmployeeId),
                StartingBank = stateTill.Value.StartingBank,
                TransactionAudits = MappingUtilities.MapCollection(
                    stateTill.Value.PaidInOuts,
                    MapTranactionAudit),
            };
        }

        private static VERSION1.TillTransactionAudit MapTranactionAudit(PaidInOut statePaidInOut)
        {
            // CashIn and CashOut are spelled out explicitly. Any other petty account type falls
            // back to its enum name, or its number for an undefined value.
            string GetPettyAccountType(PettyAccountType type)
            {
                switch (type)
                {
                    case PettyAccountType.CashIn:
                        return "CashIn";
                    case PettyAccountType.CashOut:
                        return "CashOut";
                    default:
                        return type.ToString();
                }
            }

            // Amount, employee id, number and petty account id are copied directly; only the
            // description is resolved as nullable and the time converted.
            return new VERSION1.TillTransactionAudit
            {
                Amount = statePaidInOut.Amount,
                Description = MappingUtilities.ResolveNullable(statePaidInOut.Description),
                EmployeeId = statePaidInOut.EmployeeId,
                Number = statePaidInOut.Number,
                PettyAccountId = statePaidInOut.PettyAccountId,
                PettyAccountType = GetPettyAccountType(statePaidInOut.AccountType),
                TransactionTime = MappingUtilities.ConvertDateTime(statePaidInOut.TransactionTime),
            };
        }
    }
}
