/*
 * Plain data classes whose public lower_snake_case fields match the JSON bodies read and written
 * with Newtonsoft.Json; several classes declare no members at all. Transaction is the hub: it
 * holds arrays of Item, Payment and Discount and is nested in LockOffer, in customer lookups and
 * in TransactionResponse. Discount is the only class with logic, turning itself into a JSON string
 * and back so that it can round-trip through text.
 */
using Newtonsoft.Json;
using System;

namespace Pos.Loyalty.SessionM.Client
{
    public class BatchTransaction
    {
    }

    public class Catalog
    {
    }

    public class Category
    {
    }

    public class Customer
    {
        public string user_reference_id;
        public string customer_reference_id;
        public string user_account_id;
        public string customer_account_id;
        public bool partial_response;
        public string first_name;
        public string last_name;
        public object offers;
    }

    public class Data
    {
        public string Exception;
        public int Count;
    }

    public class Discount
    {
        public string reference_id;
        public string reference_id_type;
        public string pos_discount_id;
        public string status;
        public string display_name;
        public string image_url;
        public string[] discounted_line_ids;
        public string discount_source;
        public decimal amount;
        public int stack_order;
        public string user_id;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime applied_time;

        /// <summary>
        /// Serializes with the provider's shared JsonSerializeSettings. Any serialization exception
        /// is swallowed, and the method returns an empty string rather than throwing.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return JsonConvert.SerializeObject(this, SessionMLoyaltyProvider.JsonSerializeSettings);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns true only when the text parses into a Discount with a non-blank reference_id.
        /// Null text throws inside the try, and empty text parses to null so the reference_id check
        /// throws; both are caught and return false with discount null. A blank id also returns
        /// false, but discount is left set to the parsed object.
        /// </summary>
        public static bool FromString(string serializedDiscount, out Discount discount)
        {
            discount = null;
            try
            {
                discount = JsonConvert.DeserializeObject<Discount>(serializedDiscount);

                if (string.IsNullOrWhiteSpace(discount.reference_id))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }

    public class Employee
    {
        public string employee_id;
        public string first_name;
        public string last_name;
        public DateTime start_date;
        public DateTime end_date;

        /// <summary>
        /// start_date and end_date are not set here and keep the DateTime default.
        /// </summary>
        public Employee(string employeeId, string FirstName, string LastName)
        {
            this.employee_id = employeeId;
            this.first_name = FirstName;
            this.last_name = LastName;
        }
    }

    public class Employees
    {
        public Employee[] employees;
    }

    public class ErrorObj
    {
        public string Code;
        public string Message;
        public string StackTrace;
    }

    public class ImmediateRedeem
    {
    }

    public class Item
    {
        public string line_id;
        public string item_id;
        public decimal quantity;
        public decimal unit_price;
        public decimal subtotal;
        public decimal tax_included;
        public string modifies_line_id;
    }

    public class LockOffer
    {
        public string offer_lookup_code;
        public string offer_lookup_type;
        public Transaction transaction;
    }

    public class Payment
    {
        public string payment_id;
        public decimal amount;
        public string type;
        public DateTime payment_time;
        public string user_id;
        public string user_id_type;
        public string receipt_code;
    }

    public class ReinstateOffer
    {
        public string user_offer_id;
        public string employee_id;
    }

    public class SecurityQuestion
    {
    }

    public class Transaction
    {
        public string pos_employee_id;
        public string table_id;
        public int guest_count;
        public bool is_closed;
        public bool is_voided;
        public string transaction_id;
        public string from_transaction_id;
        public decimal subtotal;
        public decimal tax_total;
        public DateTime open_time;
        public DateTime modified_time;
        public string guest_receipt_code;
        public string channel;
        public Item[] items;
        public Payment[] payments;
        public Discount[] discounts;
    }

    public class UnlockOffer
    {
        public string user_offer_id;
        public string employee_id;
    }

    public class User
    {
        public string customer_account_id;
        public string customer_reference_id;
        public bool partial_response;
        public string email;
        public string first_name;
        public string last_name;
        public Discount[] offers;
        public string phone;
        /// <summary>
        /// Nullable, so a points value missing from the JSON stays null and is not read as zero.
        /// </summary>
        public decimal? points;
        public string user_account_id;
        public string user_reference_id;
        [JsonIgnore]
        public string FullName => $"{first_name} {last_name}";
    }
}
