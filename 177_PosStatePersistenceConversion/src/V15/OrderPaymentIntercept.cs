/*
 * Intercepts reads of any current IPayment in version 14 data. It reads the old payment layout,
 * picks the concrete old class from its XML element name, and returns the matching new payment
 * type built from that class's fields. A few values are reshaped along the way: check numbers
 * become strings, credit balances become nullable, refunded gift card amounts turn negative, and a
 * zero deposit id becomes null. An old type with no branch throws NotSupportedException.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization.Xml;
using Pos.State.Ordering;
using System;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class OrderPaymentIntercept : StateSerializationIntercept
    {
        /// <summary>
        /// Registered against the IPayment interface, so it applies to payments read through that
        /// type, and it runs before the normal read.
        /// </summary>
        internal OrderPaymentIntercept() : base(typeof(Pos.State.Ordering.IPayment), 14.0m, XmlSerializationInterceptTypes.BeforeRead)
        {
        }

        /// <summary>
        /// Sets readObject to the converted payment and returns true on every path that does not
        /// throw.
        /// </summary>
        protected internal override bool OnBeforeRead(IXmlReader reader, out object readObject)
        {
            Payment oldPayment = ReadOldPayment(reader);

            readObject = CreateNewPayment(oldPayment);

            return true;
        }

        private Payment ReadOldPayment(IXmlReader reader)
        {
            // XmlNameTypeMap maps each element name to an old class, so for example a CashPayment
            // element yields the old CashPayment type.
            return reader.ReadObjectTyped<Payment>(Payment.XmlNameTypeMap);
        }

        /// <summary>
        /// Each branch copies the old class's fields into the matching new constructor; afterwards,
        /// Deleted and DepositId are applied to whichever payment was built.
        /// </summary>
        private IPayment CreateNewPayment(Payment oldPayment)
        {
            IPayment payment;
            if (oldPayment is CashPayment)
            {
                CashPayment oldPaymentType = oldPayment as CashPayment;

                payment = 
                    new Pos.State.Ordering.CashPayment(
                        oldPaymentType.Id, 
                        oldPaymentType.TenderId, 
                        oldPaymentType.TillNumber, 
                        oldPaymentType.Amount, 
                        oldPaymentType.TipAmount, 
                        oldPaymentType.BusinessDate, 
                        oldPaymentType.PaymentTime, 
                        oldPaymentType.EmployeeId, 
                        null);
            }
            else if (oldPayment is CheckPayment)
            {
                CheckPayment oldPaymentType = oldPayment as CheckPayment;

                int checkNumber = oldPaymentType.CheckNumber;
                // A check number of 0 becomes null and any other number becomes its ToString text,
                // so 1234 gives "1234".
                string checkNumberString = checkNumber == 0 ? null : checkNumber.ToString();

                payment =
                    new Pos.State.Ordering.CheckPayment(
                        oldPaymentType.Id,
                        oldPaymentType.TenderId,
                        oldPaymentType.TillNumber,
                        oldPaymentType.Amount,
                        oldPaymentType.TipAmount,
                        checkNumberString,
                        oldPaymentType.BusinessDate,
                        oldPaymentType.PaymentTime,
                        oldPaymentType.EmployeeId,
                        null);
            }
            else if (oldPayment is CreditCardPayment)
            {
                CreditCardPayment oldPaymentType = oldPayment as CreditCardPayment;

                // The balance is kept only when IsBalanceValid is true; otherwise the new payment
                // gets null instead of whatever Balance holds.
                decimal? balance = oldPaymentType.IsBalanceValid ? (decimal?)oldPaymentType.Balance : (decimal?)null;

                // ProcessTime is narrowed to int. The two nulls, PaymentSource.Default and false
                // fill the remaining parameters with fixed values.
                payment =
                    new Pos.State.Ordering.CreditCardPayment(
                        oldPaymentType.Id,
                         oldPaymentType.TenderId,
                         oldPaymentType.TillNumber,
                         oldPaymentType.Amount,
                         oldPaymentType.TipAmount,
                         oldPaymentType.AuthCode,
                         oldPaymentType.RefNo,
                         oldPaymentType.AcquirerReferenceData,
                         oldPaymentType.RecordNo,
                         oldPaymentType.BusinessDate,
                         oldPaymentType.PaymentTime,
                         oldPaymentType.EmployeeId,
                         oldPaymentType.AccountType,
                         oldPaymentType.CardPresent,
                         oldPaymentType.CardType,
                         oldPaymentType.CardHolderName,
                         (int)oldPaymentType.ProcessTime,
                         oldPaymentType.ProcessData,
                         oldPaymentType.IsSettled,
                         balance,
                         oldPaymentType.Token,
                         oldPaymentType.ExpirationDate,
                         oldPaymentType.AdditionalData,
                         oldPaymentType.MaskedCardNumber,
                         null,
                         null,
                         PaymentSource.Default,
                         false);
            }
            else if (oldPayment is ExternalPayment)
            {
                ExternalPayment oldPaymentType = oldPayment as ExternalPayment;

                payment =
                    new Pos.State.Ordering.ExternalPayment(
                         oldPaymentType.Id,
                         oldPaymentType.TenderId,
                         oldPaymentType.TillNumber,
                         oldPaymentType.Amount,
                         oldPaymentType.TipAmount,
                         oldPaymentType.BusinessDate,
                         oldPaymentType.PaymentTime,
                         oldPaymentType.EmployeeId,
                         oldPaymentType.AdditionalData);
            }
            else if (oldPayment is GiftCardPayment)
            {
                GiftCardPayment oldPaymentType = oldPayment as GiftCardPayment;

                // Gift cards use AuthorizedAmount rather than the base Amount.
                decimal amount = oldPaymentType.AuthorizedAmount;

                // A refunded payment authorized for 40.00 becomes -40.00, while zero or negative
                // amounts are unchanged. This repeats GiftCardRefundAppliedConverter.GetAmount, so
                // change both together.
                if (oldPaymentType.State.HasFlag(OrderPaymentState.Refunded) && amount > 0)
                {
                    amount = amount * -1;
                }

                // The card number, CVV data, expiration and security code all come from this
                // nested Card object.
                Pos.State.Ordering.GiftCard card = oldPaymentType.Card;

                payment =
                    new Pos.State.Ordering.GiftCardPayment(
                        oldPaymentType.Id,
                         oldPaymentType.TenderId,
                         oldPaymentType.TillNumber,
                         amount,
                         oldPaymentType.TipAmount,
                         oldPaymentType.AuthCode,
                         oldPaymentType.RefNo,
                         oldPaymentType.BusinessDate,
                         oldPaymentType.PaymentTime,
                         oldPaymentType.Card.Number,
                         oldPaymentType.BalanceRemaining,
                         oldPaymentType.EmployeeId,
                         oldPaymentType.AccountType,
                         oldPaymentType.CardPresent,
                         (int)oldPaymentType.ProcessTime,
                         oldPaymentType.AdditionalData,
                         card.CVVData,
                         card.Expiration,
                         card.SecurityCode,
                         PaymentSource.Default);
            }
            else if (oldPayment is GiftCertificatePayment)
            {
                GiftCertificatePayment oldPaymentType = oldPayment as GiftCertificatePayment;

                payment =
                    new Pos.State.Ordering.GiftCertificatePayment(
                        oldPaymentType.Id,
                        oldPaymentType.TenderId,
                        oldPaymentType.TillNumber,
                        oldPaymentType.Amount,
                        oldPaymentType.TipAmount,
                        oldPaymentType.BusinessDate,
                        oldPaymentType.PaymentTime,
                        oldPaymentType.EmployeeId,
                        null);
            }
            else if (oldPayment is HouseAccountPayment)
            {
                HouseAccountPayment oldPaymentType = oldPayment as HouseAccountPayment;

                // The new house account payment gets 0 in the position after TipAmount, matching
                // the 0 in HouseAccountPaymentAppliedConverter.
                payment =
                    new Pos.State.Ordering.HouseAccountPayment(
                        oldPaymentType.Id,
                        oldPaymentType.TenderId,
                        oldPaymentType.TillNumber,
                        oldPaymentType.Amount,
                        oldPaymentType.TipAmount,
                        0,
                        oldPaymentType.AcountNumber,
                        oldPaymentType.BusinessDate,
                        oldPaymentType.PaymentTime,
                        oldPaymentType.EmployeeId,
                        null);
            }
            else
            {
                // Any old type not matched above, including a plain Payment, throws, and the
                // exception propagates out of OnBeforeRead.
                throw new NotSupportedException();
            }

            // A DepositId of 0 maps to null; any other id, for example 7, stays as it is.
            int? depositId = (oldPayment.DepositId == 0) ? (int?)null : oldPayment.DepositId;

            // Set once after the branches, so these values apply to every payment kind.
            payment.Deleted = oldPayment.Deleted;
            payment.DepositId = depositId;

            return payment;
        }
    }
}
