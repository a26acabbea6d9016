/*
 * Plain data record describing one sale whose tip can be adjusted, with amount, tip, identifiers
 * for the order, payment, tender and employee, and display fields. EmployeeName and
 * VisualOrderName carry SerializeIgnore, and VisualOrderName is computed rather than stored.
 */
using System;

using Pos.State;
using Pos.Windows.Resources;

namespace Pos.Windows.Controls.Panels.AdjustTips
{
    public class TippableSale
    {
        public TippableSale()
        {
        }

        public decimal Amount
        {
            get;
            set;
        }

        public DateTime BusinessDate
        {
            get;
            set;
        }

        public int EmployeeId
        {
            get;
            set;
        }

        [Syrator.Foundation.SerializeIgnore]
        public string EmployeeName
        {
            get;
            set;
        }

        public string IdFormatted
        {
            get;
            set;
        }

        public string MaskedCardNumber
        {
            get;
            set;
        }

        public long OrderId
        {
            get;
            set;
        }

        public string OrderName
        {
            get;
            set;
        }

        public short OrderNumber
        {
            get;
            set;
        }

        public DateTime OrderTime
        {
            get;
            set;
        }

        public int PaymentId
        {
            get;
            set;
        }

        public int TenderId
        {
            get;
            set;
        }

        public decimal Tip
        {
            get;
            set;
        }

        [Syrator.Foundation.SerializeIgnore]
        public string VisualOrderName
        {
            get
            {
                // A null or empty OrderName falls back to the Order caption followed by the
                // number, so an unnamed order 42 shows as that caption then 42. Any non-empty
                // name, even one of only spaces, is used as is.
                if ((this.OrderName != null) && (this.OrderName.Length > 0))
                {
                    return this.OrderName;
                }
                else
                {
                    return $"{EditorCaptions.Order} {this.OrderNumber}";
                }
            }
        }

    }
}
