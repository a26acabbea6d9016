/*
 * Each kind of Givex transaction has a fixed key in the order's additional data. Saving writes a
 * new record as JSON under that key and replaces whatever was there, so an order holds at most one
 * record of each kind. The getters read the JSON back, or give null when the key has no value, and
 * the remove methods clear the key. Fields a kind does not set stay at zero in its record.
 */
using Newtonsoft.Json;
using Pos.State;

namespace Pos.Loyalty.Givex
{
    /// <summary>
    /// A Givex transaction made for an order, kept in the order's additional data (one value per
    /// kind, as JSON) so that reopening the order can cancel it and the receipt can show it.
    /// </summary>
    public class GivexTransaction
    {
        /// <summary>
        /// These keys are what records already saved on orders are found by, so changing one leaves
        /// those records unreadable.
        /// </summary>
        private const string PointsRedemptionKey = "GivexPointsRedemption";
        private const string CashbackRedemptionKey = "GivexCashbackRedemption";
        private const string AccrualByAmountKey = "GivexAccrualByAmount";
        private const string AccrualByPointsKey = "GivexAccrualByPoints";
        private const string ReductionKey = "GivexReduction";
        private const string MerchandiseCreditKey = "GivexMerchandiseCredit";

        /// <summary>
        /// Only the fields its Save method sets carry values; the rest are written as 0 and read
        /// back as 0.
        /// </summary>
        public decimal Amount { get; set; }

        public decimal Units { get; set; }

        public decimal Points { get; set; }

        public decimal PointsBalance { get; set; }

        public decimal MonetaryBalance { get; set; }

        public string GivexReferenceNumber { get; set; }

        /// <summary>
        /// Saving again for the same order replaces the earlier points redemption record.
        /// </summary>
        public static void SavePointRedemptionTransactionToOrder(Order order, decimal points, string givexReferenceNumber)
        {
            Save(order, PointsRedemptionKey, new GivexTransaction { Points = points, GivexReferenceNumber = givexReferenceNumber });
        }

        public static void SaveCashBackRedemptionTransactionToOrder(Order order, decimal amount, string givexReferenceNumber)
        {
            Save(order, CashbackRedemptionKey, new GivexTransaction { Amount = amount, GivexReferenceNumber = givexReferenceNumber });
        }

        /// <summary>
        /// The accrual by amount record is the only one that carries all six values.
        /// </summary>
        public static void SaveAccrualByAmountTransactionToOrder(Order order, decimal amount, decimal units, decimal points,
            decimal pointsBalance, decimal monetaryBalance, string givexReferenceNumber)
        {
            Save(order, AccrualByAmountKey, new GivexTransaction
            {
                Amount = amount, Units = units, Points = points, PointsBalance = pointsBalance, MonetaryBalance = monetaryBalance,
                GivexReferenceNumber = givexReferenceNumber
            });
        }

        public static void SaveAccrualByPointsTransactionToOrder(Order order, decimal points, decimal pointsBalance,
            decimal monetaryBalance, string givexReferenceNumber)
        {
            Save(order, AccrualByPointsKey, new GivexTransaction
            {
                Points = points, PointsBalance = pointsBalance, MonetaryBalance = monetaryBalance, GivexReferenceNumber = givexReferenceNumber
            });
        }

        public static void SaveReductionTransactionToOrder(Order order, decimal amount, decimal units, decimal points,
            decimal pointsBalance, string givexReferenceNumber)
        {
            Save(order, ReductionKey, new GivexTransaction
            {
                Amount = amount, Units = units, Points = points, PointsBalance = pointsBalance, GivexReferenceNumber = givexReferenceNumber
            });
        }

        public static void SaveMerchandiseCreditTransactionToOrder(Order order, decimal amount, decimal monetaryBalance,
            string givexReferenceNumber)
        {
            Save(order, MerchandiseCreditKey, new GivexTransaction
            {
                Amount = amount, MonetaryBalance = monetaryBalance, GivexReferenceNumber = givexReferenceNumber
            });
        }

        /// <summary>
        /// Null when the order has no record of this kind.
        /// </summary>
        public static GivexTransaction GetPointsRedemptionTransaction(Order order) => Get(order, PointsRedemptionKey);

        public static GivexTransaction GetCashbackRedemptionTransaction(Order order) => Get(order, CashbackRedemptionKey);

        public static GivexTransaction GetAccrualByAmountTransaction(Order order) => Get(order, AccrualByAmountKey);

        public static GivexTransaction GetReductionTransaction(Order order) => Get(order, ReductionKey);

        public static GivexTransaction GetMerchantCreditTransaction(Order order) => Get(order, MerchandiseCreditKey);

        /// <summary>
        /// After a remove, the matching getter returns null.
        /// </summary>
        public static void RemovePointRedemptionTransactionFromOrder(Order order) => order.ClearAdditionalDataValue(PointsRedemptionKey);

        public static void RemoveCashbackRedemptionTransactionFromOrder(Order order) => order.ClearAdditionalDataValue(CashbackRedemptionKey);

        /// <summary>
        /// Removes the accrual for the order's spend, the one that reopening the order cancels.
        /// </summary>
        public static void RemoveAccrualTransactionFromOrder(Order order) => order.ClearAdditionalDataValue(AccrualByAmountKey);

        public static void RemoveReductionTransactionFromOrder(Order order) => order.ClearAdditionalDataValue(ReductionKey);

        public static void RemoveMerchantCreditTransactionFromOrder(Order order) => order.ClearAdditionalDataValue(MerchandiseCreditKey);

        private static void Save(Order order, string key, GivexTransaction transaction)
        {
            // The whole object is serialized, unset fields included, and Get reads the same shape
            // back.
            order.SetAdditionalDataValue(key, JsonConvert.SerializeObject(transaction));
        }

        private static GivexTransaction Get(Order order, string key)
        {
            // The null-conditional gives null for an order with no additional data, and an empty
            // value also counts as no record.
            var value = order.AdditionalData?.GetValue(key);
            return string.IsNullOrEmpty(value) ? null : JsonConvert.DeserializeObject<GivexTransaction>(value);
        }
    }
}
