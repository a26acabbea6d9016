/*
 * Gives typed access to SessionM customer and transaction values kept in an order's additional
 * data, each property reading and writing its own "SessionM_" key on the wrapped order. Nothing is
 * cached: every get and set goes straight to the order. With a null order, getters return null and
 * setters do nothing.
 */
using Pos.State;

namespace Pos.Loyalty.SessionM
{
    public class SessionMData
    {
        public const string SESSIONM_FIRSTNAME = "SessionM_FirstName";
        public const string SESSIONM_LASTNAME = "SessionM_LastName";
        public const string SESSIONM_LOOKUPVALUE = "SessionM_Lookup_Value";
        public const string SESSIONM_TRANSACTIONID = "SessionM_TransactionId";
        public const string SESSIONM_USERID = "SessionM_UserId";
        public const string SESSIONM_RECEIPTCODE = "SessionM_ReceiptCode";
        public const string SESSIONM_DISCOUNT = "SessionM_Discount";
        
        private Order _order;

        public string Discount
        {
            // The setter ignores null, so a stored discount cannot be cleared through this
            // property.
            get => _order?.GetAdditionalDataValue(SESSIONM_DISCOUNT) ?? null;
            set
            {
                if (value != null)
                {
                    _order?.SetAdditionalDataValue(SESSIONM_DISCOUNT, value);
                }
            }
        }

        public string FirstName
        {
            get => _order?.GetAdditionalDataValue(SESSIONM_FIRSTNAME) ?? null;
            // Null is passed through unchanged here, unlike the setters that store an empty
            // string.
            set => _order?.SetAdditionalDataValue(SESSIONM_FIRSTNAME, value);
        }

        /// <summary>
        /// String concatenation turns null parts into empty text, so a missing last name gives "Ann
        /// " with a trailing space.
        /// </summary>
        public string FullName => (this.FirstName + " " + this.LastName);

        public string LastName
        {
            get => _order?.GetAdditionalDataValue(SESSIONM_LASTNAME) ?? null;
            set => _order?.SetAdditionalDataValue(SESSIONM_LASTNAME, value ?? null);
        }

        public string LookupValue
        {
            get => _order?.GetAdditionalDataValue(SESSIONM_LOOKUPVALUE) ?? null;
            // A null lookup value is stored as an empty string; ReceiptCode and TransactionId do
            // the same.
            set => _order?.SetAdditionalDataValue(SESSIONM_LOOKUPVALUE, value ?? "");
        }

        public string ReceiptCode
        {
            get => _order?.GetAdditionalDataValue(SESSIONM_RECEIPTCODE) ?? null;
            set => _order?.SetAdditionalDataValue(SESSIONM_RECEIPTCODE, value ?? "");
        }

        public string TransactionId
        {
            get => _order?.GetAdditionalDataValue(SESSIONM_TRANSACTIONID) ?? null;
            set => _order?.SetAdditionalDataValue(SESSIONM_TRANSACTIONID, value ?? "");
        }

        public string UserId
        {
            get => _order?.GetAdditionalDataValue(SESSIONM_USERID) ?? null;
            set => _order?.SetAdditionalDataValue(SESSIONM_USERID, value);
        }

        public static SessionMData AssignSessionMUserValuesToOrder(Order order, string userId, string firstName, string lastName, string lookupValue)
        {
            // The object initializer runs each setter in turn, so all four values are written to
            // the order before the wrapper is returned.
            return new SessionMData(order)
            {
                FirstName = firstName,
                LastName = lastName,
                LookupValue = lookupValue,
                UserId  = userId
            };
        }

        public SessionMData(Order order)
        {
            // The order is kept by reference, and a null order is accepted.
            _order = order;
        }
    }
}
