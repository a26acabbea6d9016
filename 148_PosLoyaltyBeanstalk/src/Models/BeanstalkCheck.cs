using System;


namespace Pos.Loyalty.Beanstalk.Models
{
    /// <summary>
    /// A representation of a BeanstalkCheck
    /// </summary>
    public class BeanstalkCheck
    {
        #region Required Properties
        /// <summary>
        /// The check id of the Cashier that closed the check
        /// </summary>
        public int CASHIERCHECKOUTNUM { get; set; }

        /// <summary>
        /// The Date/Time that the check was closed
        /// </summary>
        public long CLOSETIME { get; set; }

        /// <summary>
        /// The total amount of the check
        /// </summary>
        public decimal COMPLETETOTAL { get; set; }

        /// <summary>
        /// The total amount of discounts applied to the check
        /// </summary>
        public decimal DISCOUNT_TOTAL { get; set; }

        /// <summary>
        /// Non-zero value means that gratuity to be added to the check
        /// </summary>
        public sbyte GRATUITY { get; set; }

        /// <summary>
        /// Amount of the Gratuity on the check
        /// </summary>
        public decimal GRATUITY_AMOUNT { get; set; }

        /// <summary>
        /// The Guid identifier of the check
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Contains the details of all the line items (BeanstalkOrderItem objects) contained in the Check. 
        /// </summary>
        public BeanstalkOrderItem[] ITEMS { get; set; }

        /// <summary>
        /// The member identifier of the Individual/Customer who is associated with this check. 
        /// This identifier is required to associate loyalty points to a specific account.
        /// </summary>
        public int MEMBER_ID { get; set; }

        /// <summary>
        /// The Date/Time that the check was opened
        /// </summary>
        public long OPENTIME { get; set; }

        /// <summary>
        /// Non-zero value means that the check is a refund
        /// </summary>
        public sbyte REFUND { get; set; }

        /// <summary>
        /// The total sale amount of the check before & taxes are applied
        /// </summary>
        public decimal SUBTOTAL { get; set; }

        /// <summary>
        /// The total amount of taxes applied to the check
        /// </summary>
        public decimal TAX { get; set; }

        /// <summary>
        /// Identifier of the POS terminal
        /// </summary>
        public int TERMINALID { get; set; }

        /// <summary>
        /// Non-zero means that the check is a training check
        /// </summary>
        public sbyte TRAINING { get; set; }
        #endregion


        #region Other/Unused Properties
        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string ADJUSTED { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string APPLYMODECHARGE { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string ASKEDFORGUESTCOUNT { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string BEGINTIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string CHANGETOCASHCARD { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string CHECKOUTNUMBER { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string CLOSED { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string DEFERREDSTOREITEMS { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string DELIVEREDTIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string DELIVERY_CUSTOMER_ID { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string DELIVERYOUTTIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string DELIVERYSTATUS { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string DRIVERFEE { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string FDTOTAL { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string FIRST_ENTRY_NUMBER { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string FIRSTBUMPTIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string FIRSTORDERTIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string FIRSTPAYMENTTIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string GRATUITY_TAX { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string GUESTS { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string LASTBUMPTIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string LASTORDERTIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string LASTPAYMENTTIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string NEEDTOGRIND { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string NUMBER { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string OCCASION_ID { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string ORDERATTRIBUTE { get; } = string.Empty;

        /// <summary>
        /// MAYBE NOT NEEDED
        /// </summary>
        public string ORDERMODE { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string PERIOD { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string PERPETUALCHECKCOUNTER { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string PRINTED { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string PROMISETIME { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string REASON { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string RECLAIMED { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string REV_ID { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string ROUNDINGADJUSTMENT { get; } = string.Empty;

        /// <summary>
        /// The check id of the Server that opened the check
        /// </summary>
        public string SERVERCHECKOUTNUM { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string SHIFT { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string STATUSMASK { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string SURVEY_TABLE_ID { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string TABLE_ID { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string TAX_EXEMPT { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string TAX_NUMBER { get; } = string.Empty;

        /// <summary>
        /// NOT NEEDED
        /// </summary>
        public string TIPPABLE_SHIFT { get; } = string.Empty;
        #endregion
    }
}
