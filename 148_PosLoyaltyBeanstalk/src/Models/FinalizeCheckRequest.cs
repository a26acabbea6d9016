using Pos.Utilities;
using System;
using System.Collections.Generic;


namespace Pos.Loyalty.Beanstalk.Models
{
    /// <summary>
    /// POST Request data model for Beanstalk - Finalize Check
    /// </summary>
    public class FinalizeCheckRequest
    {
        /// <summary>
        /// Gets or sets the Date/Time that the check was closed
        /// </summary>
        public DateTime CloseTime { get; set; }

        /// <summary>
        /// Gets or sets the Id of the current employee
        /// </summary>
        public int CurrentEmployeeId { get; set; }

        /// <summary>
        /// Gets or sets the total amount of all discounts applied
        /// </summary>
        public decimal DiscountTotal { get; set; }

        /// <summary>
        /// Gets or sets boolean indicator of whether or not a check is a refund
        /// </summary>
        public bool IsRefund { get; set; }

        /// <summary>
        /// Gets or sets boolean indicator of whether or not gratuity was added to the check
        /// </summary>
        public bool IsTipIncluded { get; set; }

        /// <summary>
        /// Gets or sets boolean indicator of whether or not this is a training check
        /// </summary>
        public bool IsTraining { get; set; }

        /// <summary>
        /// Gets or sets the list of Beanstalk Check Items
        /// </summary>
        public BeanstalkOrderItem[] ItemsList { get; set; }

        /// <summary>
        /// Gets or sets the Beanstalk Member Id for the account
        /// </summary>
        public int LoyaltyMemberId { get; set; }

        /// <summary>
        /// Gets or sets the unique Order Id
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// Gets or sets the Date/Time that the check was opened
        /// </summary>
        public DateTime OrderOpenTime { get; set; }

        /// <summary>
        /// Gets or sets the sub-total amount of the check
        /// </summary>
        public decimal SubTotal { get; set; }

        /// <summary>
        /// Gets or sets the total tax amount for the check
        /// </summary>
        public decimal Tax { get; set; }

        /// <summary>
        /// Gets or sets the Terminal Id that the check was generated on
        /// </summary>
        public int TerminalId { get; set; }

        /// <summary>
        /// Gets or sets the total tip amount
        /// </summary>
        public decimal TipAmount { get; set; }

        /// <summary>
        /// Gets or sets the total amount for the check
        /// </summary>
        public decimal Total { get; set; }

        /// <summary>
        /// Constructor used to create a Request model object
        /// </summary>
        /// <param name="closeTime">The Date/Time that the check was closed</param>
        /// <param name="currentEmployeeId">The current employee id</param>
        /// <param name="discountTotal">The total amount of the discount</param>
        /// <param name="isRefund">Indicator if the check is a refund</param>
        /// <param name="isTipIncluded">Indicator if the tip was included in the check</param>
        /// <param name="isTraining">Indicator if the check is a training check</param>
        /// <param name="itemsList">List of Beanstalk Order Items</param>
        /// <param name="loyaltyMemberId">The Member Id used to identify the specific loyalty account</param>
        /// <param name="orderId">The POS State Order Id</param>
        /// <param name="orderOpenTime">The Date/Time that the check was opened</param>
        /// <param name="subTotal">The totol amount of the check before tax</param>
        /// <param name="tax">The total tax amount of the check</param>
        /// <param name="terminalId">The Terminal Id where the check was generated</param>
        /// <param name="tipAmount">The total tip amount on the check</param>
        /// <param name="total">The total amount of the check</param>
        public FinalizeCheckRequest(
            DateTime closeTime,
            int currentEmployeeId,
            decimal discountTotal,
            bool isRefund,
            bool isTipIncluded,
            bool isTraining,
            BeanstalkOrderItem[] itemsList,
            int loyaltyMemberId,
            string orderId,
            DateTime orderOpenTime,
            decimal subTotal,
            decimal tax,
            int terminalId,
            decimal tipAmount,
            decimal total)
        {
            // BeanstalkCheck stores open and close times as long CLOSETIME and OPENTIME values.
            // These DateTime values differ in type from those fields.
            CloseTime = closeTime;
            CurrentEmployeeId = currentEmployeeId;
            DiscountTotal = discountTotal;
            // BeanstalkCheck carries REFUND, GRATUITY and TRAINING as sbyte values, where 0 means
            // false and any non-zero value means true. These bool flags correspond to those
            // fields.
            IsRefund = isRefund;
            IsTipIncluded = isTipIncluded;
            IsTraining = isTraining;
            // ItemsList is the only argument passed through ArgumentNotNull. Every other value,
            // including a null orderId, is stored as given.
            ItemsList = itemsList.ArgumentNotNull("itemsList");
            // This is an int, like LookupCustomerResponse.MemberId and BeanstalkCheck.MEMBER_ID,
            // so a looked-up member's id passes through unchanged.
            LoyaltyMemberId = loyaltyMemberId;
            OrderId = orderId;
            OrderOpenTime = orderOpenTime;
            // No relation between SubTotal, Tax, DiscountTotal, TipAmount and Total is checked.
            // For example, a Total of 12.00 with SubTotal 10.00 and Tax 0.80 is accepted as is.
            SubTotal = subTotal;
            Tax = tax;
            TerminalId = terminalId;
            // TipAmount is stored independently of IsTipIncluded, so a non-zero tip with
            // IsTipIncluded false is kept unchanged.
            TipAmount = tipAmount;
            Total = total;
        }
    }
}
